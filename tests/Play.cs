using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the engine stand-in as a person would: frames, taps on what was drawn.</summary>
static class Play
{
    public static StringWriter Fresh()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        var log = new StringWriter();
        Host.Output = log;
        return log;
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
