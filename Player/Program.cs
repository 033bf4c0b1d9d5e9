/*
 * The player: does what Unity does with the scene files and a touch screen. It loads the first
 * scene, then reads one command a line from standard input (see the README) and prints what the
 * game does: scene loads, logs, URLs, intents, sounds, the quit.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        Scenes.Register();
        Scenes.Configure();
        Host.LoadScene("Splash");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            try
            {
                if (words[0] == "quit") break;
                Run(words, line.Trim());
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + line.Trim() + " (commands: frames N, tap X Y, hold X Y N, swipe X1 Y1 X2 Y2, key escape, type TEXT, pause, resume, screen, quit)");
            }
        }
        return 0;
    }

    private static float F(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    public static void Run(string[] w, string line)
    {
        switch (w[0])
        {
            case "frames": Host.Frames(int.Parse(w[1])); break;
            case "tap": Hold(F(w[1]), F(w[2]), 2); break;
            case "hold": Hold(F(w[1]), F(w[2]), Math.Max(2, int.Parse(w[3]))); break;
            case "swipe": Swipe(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
            case "key": Input.PressEscape(); Host.Frame(); break;
            case "type": TouchScreenKeyboard.Type(line.Substring(4).Trim()); Host.Frame(); break;
            case "pause": Host.Broadcast("OnApplicationPause", true); break;
            case "resume": Host.Broadcast("OnApplicationPause", false); Host.Frame(); break;
            case "screen": PrintScreen(); break;
            default: throw new FormatException();
        }
    }

    /// <summary>A touch held at one point for the given number of frames, ended on the last.</summary>
    public static void Hold(float x, float y, int frames)
    {
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
        {
            Input.SetTouch(x, y, i == 0 ? TouchPhase.Began : i == frames - 1 ? TouchPhase.Ended : TouchPhase.Stationary);
            Host.Frame();
        }
    }

    /// <summary>A touch that moves from one point to another over five frames.</summary>
    public static void Swipe(float x1, float y1, float x2, float y2)
    {
        for (int i = 0; i <= 4 && !Host.QuitRequested; i++)
        {
            Input.SetTouch(x1 + (x2 - x1) * i / 4, y1 + (y2 - y1) * i / 4, i == 0 ? TouchPhase.Began : i == 4 ? TouchPhase.Ended : TouchPhase.Moved);
            Host.Frame();
        }
    }

    private static void PrintScreen()
    {
        Console.WriteLine("screen: " + Host.LoadedScene + " (frame " + Host.FrameCount + ")");
        foreach (GuiDraw d in GUI.Drawn) Console.WriteLine("  " + d);
        foreach (GuiDraw d in UnityEngine.UI.Button.Visible()) Console.WriteLine("  " + d);
    }
}
