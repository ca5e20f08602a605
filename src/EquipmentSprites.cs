using UnityEngine;

/// <summary>
/// Scene singleton. The last Awake wins, and instance is unset before any Awake runs.
/// </summary>
public class EquipmentSprites : MonoBehaviour //хранит спрайты для каждого вида оружия
{
    public static EquipmentSprites instance { get; private set; }

    [Header("Bows")]
    public Sprite[] bows; //массив спрайтов луков

    [Header("Spears")]
    public Sprite[] spears; //массив спрайтов копий
    public Sprite[] spears_blade;

    [Header("Shuriken")]
    public Sprite[] shurikens; //массив спрайтов для бластм

    private void Awake() //пробуждение
    {
        instance = this; //инстанс равен этому объекту
    }
}
