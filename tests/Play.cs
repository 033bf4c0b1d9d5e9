using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the engine stand-in as a person would: frames, taps on what was drawn.</summary>
static class Play
{
    private static Dictionary<FieldInfo, object> initial;

    /// <summary>A fresh process: the game's statics as at start, no objects, no saved prefs.</summary>
    public static StringWriter Fresh()
    {
        if (initial == null)
        {
            initial = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(GameModel).Assembly.GetTypes())
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsLiteral && !type.ContainsGenericParameters) initial[f] = Copy(f.GetValue(null));
        }
        foreach (var pair in initial) pair.Key.SetValue(null, Copy(pair.Value));
        Host.Reset();
        PlayerPrefs.DeleteAll();
        var log = new StringWriter();
        Host.Output = log;
        return log;
    }

    /// <summary>A fresh install started as the player starts it: the splash scene.</summary>
    public static StringWriter Start()
    {
        StringWriter log = Fresh();
        Scenes.Register();
        Host.LoadScene("Splash");
        return log;
    }

    /// <summary>Commands as a person types them into the player.</summary>
    public static void Go(params string[] commands)
    {
        foreach (string c in commands) Program.Run(c.Split(' '), c);
    }

    /// <summary>From a fresh start through the sound popup's OK (and past any ad) to the main menu.</summary>
    public static StringWriter ToMenu()
    {
        StringWriter log = Start();
        Go("frames 200");
        if (GUI.Drawn.Exists(d => d.Name == "Add/skip")) TapDrawn("Add/skip");
        Go("frames 60");
        TapDrawn("SoundPopUp/1");
        Go("frames 60");
        return log;
    }

    /// <summary>From a fresh start straight to the game-over screen, its frame ad up; setup runs first.</summary>
    public static StringWriter ToGameOver(Action setup = null)
    {
        StringWriter log = Start();
        Go("frames 2");
        if (setup != null) setup();
        GameModel._GameState = GameModel.GameState.GameStateGameOver;
        Host.LoadScene("GameOver");
        return log;
    }

    /// <summary>From a fresh start to the game-over screen (setup first): its frame ad closed, Submit, the popup's submit.</summary>
    public static void SubmitFromGameOver(Action setup)
    {
        ToGameOver(setup);
        Go("frames 3");
        TapDrawn("Add/x");
        TapDrawn("gameover/Buttons/Submit");
        TapDrawn("SubmitPopUp/submit");
        Go("frames 2");
    }

    private static object Copy(object value)
    {
        if (value is Array a) return a.Clone();
        if (value is List<string> l) return new List<string>(l);
        return value;
    }

    public static void Tap(float x, float y)
    {
        Input.SetTouch(x, y, TouchPhase.Began);
        Host.Frame();
        Input.SetTouch(x, y, TouchPhase.Ended);
        Host.Frame();
    }

    public static Rect Drawn(string name)
    {
        return GUI.Drawn.Last(d => d.Name == name).Rect;
    }

    public static void TapDrawn(string name)
    {
        Rect r = Drawn(name);
        Tap(r.center.x, r.center.y);
    }
}

/// <summary>
/// A test whose scripts must throw nothing (the engine logs and survives what they throw). The
/// game's servers are unreachable unless the test starts the stand-in: its requests go to a closed
/// local port, never out to the network.
/// </summary>
public abstract class Checked : IDisposable
{
    protected Checked() { Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:9"); }

    public void Dispose() { Assert.Empty(Host.Errors); }
}

/// <summary>
/// A test against the server stand-in, started fresh in this process on a free loopback port;
/// HTTP_PROXY points the game's own server names at it for the test's length.
/// </summary>
public abstract class Online : Checked, IDisposable
{
    private readonly Microsoft.AspNetCore.Builder.WebApplication server;

    protected Online()
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string url = "http://127.0.0.1:" + port;
        server = Servers.Program.Build(url);
        server.StartAsync().GetAwaiter().GetResult();
        Environment.SetEnvironmentVariable("HTTP_PROXY", url);
    }

    void IDisposable.Dispose()
    {
        Environment.SetEnvironmentVariable("HTTP_PROXY", null);
        server.StopAsync().GetAwaiter().GetResult();
        Dispose();
    }
}
