using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Runs the example's scenes as a user would, for the tests.</summary>
public static class Play
{
    /// <summary>A fresh start of the app: intro, loading, then the menus.</summary>
    public static void Boot(bool online = false, System.Action beforeStart = null)
    {
        Scenes.Start();
        if (online) Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        beforeStart?.Invoke();
        Wait(2f);
    }

    public static void Wait(float seconds)
    {
        Host.Run(seconds, Program.Frame);
    }

    public static void Tap(string name)
    {
        Assert.True(Program.Tap(name), "nothing to tap: " + name);
    }

    public static string Text(string name)
    {
        return Program.TextOf(name);
    }

    public static bool Shown(string name)
    {
        return Program.Find<Transform>().Any(t => t.name == name);
    }

    public static void NoScriptException()
    {
        Assert.Empty(Host.Exceptions.Select(e => e.ToString()));
    }
}
