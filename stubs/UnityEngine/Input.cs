/*
 * Engine stand-in (not Unity): one touch and the Escape key, set by the host for each frame;
 * PlayerPrefs kept in the file that the setting PLAYERPREFS_FILE names (in memory without it).
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static Touch? nextTouch, touch;
        private static bool nextEscape, escape;

        /// <summary>The host's touch for the next frame, at a GUI point (top-left origin).</summary>
        public static void SetTouch(float guiX, float guiY, TouchPhase phase)
        {
            var position = new Vector2(guiX, Screen.height - guiY);
            Vector2 delta = touch.HasValue && phase != TouchPhase.Began ? position - touch.Value.position : Vector2.zero;
            nextTouch = new Touch { position = position, phase = phase, deltaPosition = delta, deltaTime = Host.Step };
        }

        /// <summary>The host's Escape (Android back) press for the next frame.</summary>
        public static void PressEscape() { nextEscape = true; }

        internal static void BeginFrame()
        {
            touch = nextTouch;
            escape = nextEscape;
            nextTouch = null;
            nextEscape = false;
        }

        internal static void EndFrame()
        {
            if (touch.HasValue && touch.Value.phase == TouchPhase.Ended) touch = null;
            escape = false;
        }

        internal static void Clear() { nextTouch = touch = null; nextEscape = escape = false; }

        internal static Touch? Current { get { return touch; } }

        /// <summary>
        /// At most one touch is ever reported here, whereas Unity counts every finger currently on
        /// the screen.
        /// </summary>
        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (!touch.HasValue || index != 0) throw new ArgumentException("Index out of bounds.");
            return touch.Value;
        }

        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (values != null && loadedFrom == path) return values;
                values = new Dictionary<string, string>();
                loadedFrom = path;
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return values;
            }
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            if (string.IsNullOrEmpty(FilePath)) return;
            var lines = new List<string>();
            foreach (var pair in values) lines.Add(pair.Key + "\t" + pair.Value);
            // Every Set rewrites the whole file at once, whereas Unity writes its preferences to
            // disk only on PlayerPrefs.Save or when the application quits.
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>Forgets every key (and empties the file), as a fresh install would.</summary>
        public static void DeleteAll()
        {
            Values.Clear();
            if (!string.IsNullOrEmpty(FilePath)) File.WriteAllText(FilePath, "");
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
        public static void SetString(string key, string value) { Set(key, value); }
    }
}
