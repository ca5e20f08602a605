/*
 * Moves registered menu objects far off screen and back, so other windows can cover the main menu
 * without disabling its objects. Each instance registers itself in Awake and unregisters in
 * OnDestroy; the static Hide and Show apply to every instance in the shared list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuHiders : MonoBehaviour
{
    private static readonly List<MainMenuHiders> _currentInstances = new List<MainMenuHiders>();

    private Vector3 _currentPosition;
    /// <summary>
    /// An x of -5000 places the object outside any normal screen view.
    /// </summary>
    private readonly Vector3 _hidePosition = new Vector3(-5000, 0, 0);

    private void Awake()
    {
        _currentInstances.Add(this);
        _currentPosition = transform.position;
    }

    private void OnDestroy()
    {
        _currentInstances.Remove(this);
    }

    private void HideThis()
    {
        // The guard keeps a second Hide from overwriting the saved position with the hide
        // position, which would make Show a no-op.
        if (transform.position == _hidePosition)
            return;

        var t = transform;
        _currentPosition = t.position;
        t.position = _hidePosition;
    }

    private void ShowThis()
    {
        // Show without an earlier Hide moves the object back to its last saved position, initially
        // the one from Awake.
        transform.position = _currentPosition;
    }

    public static void Show()
    {
        foreach (var mainMenuHiders in _currentInstances)
            mainMenuHiders.ShowThis();
    }

    public static void Hide()
    {
        foreach (var mainMenuHiders in _currentInstances)
            mainMenuHiders.HideThis();
    }
}
