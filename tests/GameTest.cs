// Each test launches the game as the host does, with its own PlayerPrefs and saved-games files.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    private readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Output = new StringWriter();

    protected GameTest()
    {
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(dir, "playerprefs.txt"));
        Environment.SetEnvironmentVariable("SAVEDGAMES_FILE", Path.Combine(dir, "savedgames.txt"));
        UnityEngine.Debug.Quiet = true;
        Host.Out = Output;
    }

    protected void Launch(string scene = null) { Host.Launch(scene); }

    /// <summary>Typed host commands, one a line.</summary>
    protected void Run(params string[] commands) { foreach (var c in commands) Host.Command(c); }

    // What the game logs while these commands run.
    protected string Logged(params string[] commands)
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        UnityEngine.Debug.Quiet = false;
        try { Run(commands); }
        finally { Console.SetOut(console); UnityEngine.Debug.Quiet = true; }
        return log.ToString();
    }

    protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    protected static GameObject Find(string name) { return Host.FindActive(name); }

    // The text of the active UI object of that name.
    protected static string Text(string name) { return Find(name).GetComponent<UnityEngine.UI.Text>().text; }

    // The drawing hand is back at its rest place beside the bow, and shown.
    protected static void HandAtRest(Transform arm, Transform hand, Transform bow_point, SpriteRenderer shown)
    {
        Assert.Equal(arm.InverseTransformPoint(bow_point.position).y + 1.607f, hand.localPosition.y, 3);
        Assert.True(shown.enabled);
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(dir, true); } catch (IOException) { }
    }
}
