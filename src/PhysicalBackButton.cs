/*
 * Routes the hardware back key, read as Escape, to UI buttons. Each PhysicalBackButton registers
 * its Button with one shared helper while enabled. The helper persists across scenes and on Escape
 * clicks the most recently registered button that is active in the hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PhysicalBackButton : MonoBehaviour
{
    private static PhysicalBackHelper _helper;

    private static PhysicalBackHelper Helper
    {
        get
        {
            if (_helper != null)
                return _helper;

            // Created on first use; DontDestroyOnLoad keeps it alive through scene loads, so
            // registrations can outlive the scene that made them.
            _helper = new GameObject().AddComponent<PhysicalBackHelper>();
            DontDestroyOnLoad(_helper);
            _helper.gameObject.name = "PhysicalBackHelper";

            return _helper;
        }
    }

    private Button _button;
    private Button Button
    {
        get
        {
            if (_button == null)
                _button = GetComponent<Button>();
             
            return _button;
        }
    }

    private void OnEnable()
    {
        Helper.Register(Button);
    }

    private void OnDisable()
    {
        // Checking the field rather than the property prevents a new helper from being created
        // while objects are being torn down.
        if (_helper == null)
            return;

        Helper.UnRegister(Button);
    }
}

public class PhysicalBackHelper : MonoBehaviour
{
    private readonly List<Button> _backButtons = new List<Button>();

    public void Register(Button button)
    {
        _backButtons.Add(button);
    }

    public void UnRegister(Button button)
    {
        _backButtons.Remove(button);
    }

    private void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
            return;

        Button button = null;

        // Scanning from the end gives priority to the newest registration, e.g. a popup's close
        // button over the menu button beneath it.
        for (int i = _backButtons.Count - 1; i >= 0; i--)
        {
            if (!_backButtons[i].gameObject.activeInHierarchy)
                continue;
            
            button = _backButtons[i];
            break;
        }
        
        // Nothing happens when no registered button is active.
        if (button != null)
            button.onClick.Invoke();
    }
}
