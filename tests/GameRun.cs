using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game through the host, on a save folder of its own.
/// </summary>
public class GameRun
{
    public readonly string SaveDir;
    public GameHost Host;

    public GameRun(string saveDir = null)
    {
        SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        FreshLaunch();
        Host = new GameHost(SaveDir);
        Host.Wait(2f);
    }

    /// <summary>
    /// Runs each command, then lets one second of game time pass, and returns the screen.
    /// </summary>
    public string Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Null(Host.Do(command));
            Host.Wait(1f);
        }
        return Host.Screen();
    }

    /// <summary>
    /// Each run stands for a new launch of the app, which starts with the game's statics fresh;
    /// one test process holds many launches.
    /// </summary>
    static void FreshLaunch()
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        var fresh = new AdsFyber();
        foreach (FieldInfo field in typeof(AdsFyber).GetFields(all))
        {
            field.SetValue(AdsFyber.Instance, field.GetValue(fresh));
        }
    }

    public DataManager Data { get { return UnityEngine.Object.FindObjectOfType<DataManager>(); } }
}
