using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new install of the game at the main menu, with the example's scenes and
/// commands, and reads what the stand-ins print.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly string prefsFile = Path.GetTempFileName();
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        File.Delete(prefsFile);
        Mainmenu.soundStatus = Mainmenu.musicStatus = true;
        Mainmenu.rateAttemptStatus = 0;
        Mainmenu.rateTargetAttempt = 3;
        LevelCompletion.turns = 0;
        ControllsHandler.isAiming = MovementList.inCover = false;
        Reward.bulletFired = 0;
        Console.SetOut(output);
        Scenes.Register();
        Launch();
    }

    /// <summary>No script may throw in any test.</summary>
    public void Dispose() { Assert.DoesNotContain("Exception:", output.ToString()); }

    /// <summary>A new launch at the menu: the saved prefs stay, the rest starts over.</summary>
    protected string Launch(bool runFirstFrame = true)
    {
        EngineHost.Launch(0);
        return runFirstFrame ? Run("frames 1") : "";
    }

    /// <summary>Runs example commands and returns what they printed.</summary>
    protected string Run(params string[] lines)
    {
        int start = output.ToString().Length;
        foreach (var line in lines)
            Commands.Execute(line);
        return output.ToString().Substring(start);
    }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    protected static void Pref(string key, int value) { PlayerPrefs.SetInt(key, value); }

    protected static int Pref(string key) { return PlayerPrefs.GetInt(key); }
}
