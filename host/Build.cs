// What the scene builders use to make the objects a scene file would hold, and to wire their fields and listeners.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Creates the plain and UI objects that a scene file would otherwise hold, gives each the one
/// component a caller asks for, attaches click or value listeners, and sets fields by name through
/// reflection so that private serialized fields can be wired as a scene file wires them. Obj and Ui
/// make the objects, and Add, Text, Image, Button, Toggle and Slider build on them. MainCamera
/// makes a tagged orthographic camera. Set returns its target so that calls can be chained.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        // With worldPositionStays false the new object keeps its identity local transform, so it
        // sits at the parent's origin and any localPosition set later is relative to that parent.
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    public static GameObject Ui(string name, Transform parent = null)
    {
        return Engine.UiObject(name, parent);
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        var t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent)
    {
        return Ui(name, parent).AddComponent<Image>();
    }

    public static Button Button(string name, Transform parent, UnityAction onClick = null)
    {
        var go = Ui(name, parent);
        // Each button gets an Image on the same object, and callers read it back with
        // GetComponent<Image>.
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Toggle Toggle(string name, Transform parent, bool isOn, UnityAction<bool> onChange = null)
    {
        var t = Ui(name, parent).AddComponent<Toggle>();
        t.isOn = isOn;
        if (onChange != null) t.onValueChanged.AddListener(onChange);
        return t;
    }

    public static Slider Slider(string name, Transform parent, float min = 0f, float max = 1f)
    {
        var s = Ui(name, parent).AddComponent<Slider>();
        s.minValue = min; s.maxValue = max;
        return s;
    }

    public static Camera MainCamera(float size = 10f)
    {
        var go = Obj("Main Camera");
        go.tag = "MainCamera";
        // At z -10 the camera sits in front of the 2D content at z 0 and looks along +z.
        go.transform.position = new Vector3(0, 0, -10);
        var cam = go.AddComponent<Camera>();
        cam.orthographicSize = size;
        return cam;
    }

    /// <summary>Sets a field, private ones too (a [SerializeField] wired in the scene file).</summary>
    public static T Set<T>(T target, string field, object value)
    {
        // This walks from the runtime type up through its base types because DeclaredOnly finds
        // only the fields each type declares itself, and a private field of a base class is not
        // returned by a subclass's type.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f == null) continue;
            // A static field is set with a null target, and an instance field is set on the given
            // object.
            f.SetValue(f.IsStatic ? null : target, value);
            return target;
        }
        // If no type in the chain declares the name, this throws, so a misspelled field fails
        // while the scene is built instead of staying unset.
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
