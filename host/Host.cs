// The start: does the engine's part. Launches the game (the loading scene, or a scene by name), runs the frames and
// takes typed commands in place of the touchscreen (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const string LoadingScene = "Loading";
    public static TextWriter Out = Console.Out;
    private static readonly Assembly game = typeof(Init_Controller).Assembly;

    /// <summary>Starts the game as the phone starts the app: the loading scene, or scene NAME as the editor plays it.</summary>
    public static void Launch(string scene = null)
    {
        Engine.Reset();
        ResetStatics();
        Scenes.RegisterAll();
        foreach (var m in game.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                     .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null))
            m.Invoke(null, null);
        if (scene != null && scene != LoadingScene) Scenes.Services();
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene ?? LoadingScene);
    }

    // A new launch starts with the game's static fields as a new process has them.
    private static void ResetStatics()
    {
        foreach (var t in game.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer == null) continue;
            // Reflection does not run a type initializer twice; a call from a dynamic method does.
            var dm = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
            var il = dm.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            ((Action)dm.CreateDelegate(typeof(Action)))();
        }
    }

    /// <summary>Runs one typed command; false once the game has quit.</summary>
    public static bool Command(string line)
    {
        var p = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) return true;
        try
        {
            switch (p[0])
            {
                case "tap": Tap(string.Join(" ", p.Skip(1))); break;
                case "drag":
                    Drag(F(p[1]), F(p[2]), F(p[3]), F(p[4]), p.Length > 5 ? F(p[5]) : 0.5f); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1])); Engine.Step(); break;
                case "wait": Engine.Run(F(p[1])); break;
                case "show": Out.Write(Show()); break;
                case "focus": Engine.Focused = p[1] == "on"; Engine.SendToAll("OnApplicationFocus", Engine.Focused); Engine.Step(); break;
                case "prefs": foreach (var kv in PlayerPrefs.All()) Out.WriteLine("  " + kv.Key + " = " + kv.Value); break;
                case "opponent":
                    Action deliver;
                    if (p[1] == "invite") { string name = p[2]; deliver = () => GooglePlayGames.PlayGamesPlatform.InviteFrom(name); }
                    else if (p[1] == "leave") deliver = GooglePlayGames.PlayGamesPlatform.OpponentLeaves;
                    else
                    {
                        var data = GooglePlayGames.PlayGamesPlatform.BuildMessage(p[1][0], p.Skip(2).Select(F).ToArray());
                        if (p[1].Length > 1) data[0] = byte.Parse(p[1].Substring(1));   // CODE then a protocol version, e.g. U4
                        deliver = () => GooglePlayGames.PlayGamesPlatform.DeliverFromOpponent(data);
                    }
                    try { deliver(); }
                    catch (Exception e) { UnityEngine.Debug.LogException(e); }
                    Engine.Step();
                    break;
                case "quit": Engine.Quit(); break;
                default: Out.WriteLine("unknown command: " + p[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Out.WriteLine("bad command: " + line);
        }
        return !Engine.QuitRequested;
    }

    private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    public static GameObject FindActive(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name);
    }

    /// <summary>A finger tap on the active UI object of that name.</summary>
    public static void Tap(string name)
    {
        var go = FindActive(name);
        var button = go?.GetComponent<Button>();
        var toggle = go?.GetComponent<Toggle>();
        if (button == null && toggle == null) { Out.WriteLine("no active button or toggle named " + name); return; }
        Selectable sel = (Selectable)button ?? toggle;
        if (!sel.interactable || !sel.enabled) { Out.WriteLine(name + " is not interactable"); return; }
        Engine.UiPointerObject = name;
        Engine.Step();
        // As the engine does, an exception in a listener is logged and the game goes on.
        try
        {
            if (button != null) button.onClick.Invoke();
            else if (!toggle.isOn || toggle.group == null || toggle.group.allowSwitchOff) toggle.isOn = !toggle.isOn;
        }
        catch (Exception e) { UnityEngine.Debug.LogException(e); }
        Engine.Step();
        Engine.UiPointerObject = null;
    }

    /// <summary>A finger down at (x1,y1), moved to (x2,y2) over the frames of the given seconds, held one frame, lifted.</summary>
    public static void Drag(float x1, float y1, float x2, float y2, float seconds = 0.5f)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
        Input.SetTouch(0, new Vector2(x1, y1), TouchPhase.Began);
        Engine.Step();
        for (int i = 1; i <= frames; i++)
        {
            float t = (float)i / frames;
            Input.SetTouch(0, new Vector2(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t), TouchPhase.Moved);
            Engine.Step();
        }
        Input.SetTouch(0, new Vector2(x2, y2), TouchPhase.Stationary);
        Engine.Step();
        Input.SetTouch(0, new Vector2(x2, y2), TouchPhase.Ended);
        Engine.Step();
    }

    /// <summary>The active scene, each active object with a script, each active UI object with its text, toggle or slider value.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        sb.AppendLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            var scripts = go.GetComponents<MonoBehaviour>().Where(m => m.GetType().Assembly == game).Select(m => m.GetType().Name).ToList();
            string ui = null;
            var text = go.GetComponent<Text>();
            var toggle = go.GetComponent<Toggle>();
            var slider = go.GetComponent<Slider>();
            if (text != null) ui = "\"" + text.text.Replace("\n", "\\n") + "\"";
            else if (toggle != null) ui = "toggle " + (toggle.isOn ? "on" : "off");
            else if (slider != null) ui = "slider " + slider.value.ToString("0.#", CultureInfo.InvariantCulture);
            else if (go.GetComponent<Button>() != null) ui = "button";
            if (scripts.Count == 0 && ui == null) continue;
            sb.Append("  ").Append(go.name);
            if (scripts.Count > 0) sb.Append(" [").Append(string.Join(", ", scripts)).Append(']');
            if (ui != null) sb.Append(": ").Append(ui);
            sb.AppendLine();
        }
        return sb.ToString();
    }
}
