using UnityEngine;

// The project's missing driver of the FloatingText prefab, written from its callers (LoadInventory, GameInventoryPanel,
// SingleGameController_1, Winner_Controller_K): a text that pops up over the scene's canvas and goes after its life_time.
public static class FloatingTextController
{
    private static FloatingText popupText;
    private static GameObject canvas;

    public static void Initialize()
    {
        if (!popupText)
            popupText = Resources.Load<FloatingText>("Prefabs/FloatingText");
    }

    public static GameObject GetCanvas()
    {
        canvas = GameObject.Find("Canvas");
        return canvas;
    }

    public static void FloatingText(string text, Vector2 worldPos)
    {
        Spawn(text).transform.position = Camera.main ? Camera.main.WorldToScreenPoint(worldPos) : (Vector3)worldPos;
    }

    public static void FloatingMoneyText(string text)
    {
        Spawn(text);
    }

    private static FloatingText Spawn(string text)
    {
        Initialize();
        if (!canvas) GetCanvas();
        FloatingText instance = Object.Instantiate(popupText);
        if (canvas) instance.transform.SetParent(canvas.transform, false);
        instance.SetText(text);
        return instance;
    }
}
