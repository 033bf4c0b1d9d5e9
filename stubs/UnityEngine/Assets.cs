/*
 * Engine stand-in (not Unity): assets. Resources.Load reads the Resources folder beside the
 * program: PNG as Texture2D (its own width and height) or Sprite (bounds = pixels / 100), text
 * as TextAsset; a missing path gives null.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat { DXT1 = 10 }

    public class Texture : Object
    {
        public int width, height;
        /// <summary>How the GUI record names it: its asset path, or its size when made in code.</summary>
        internal virtual string Label { get { return string.IsNullOrEmpty(name) ? width + "x" + height : name; } }
    }

    public class Texture2D : Texture
    {
        internal byte[] data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format and mipmap flags are ignored in this stub, where Unity uses them to choose
        /// the pixel layout and whether to build mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// SetPixel stores nothing in this stub, unlike Unity, which writes the colour into the
        /// texture's pixel copy.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { }
        /// <summary>
        /// Apply uploads nothing here; in Unity it sends pixel changes to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Bounds bounds { get { return new Bounds { size = new Vector3(texture.width / 100f, texture.height / 100f, 0) }; } }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        /// <summary>The Resources folder, beside the program.</summary>
        private static readonly string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (cache.TryGetValue((path, systemTypeInstance), out Object cached)) return cached;
            Object asset = null;
            string png = Path.Combine(Root, path + ".png"), txt = Path.Combine(Root, path + ".txt");
            if (File.Exists(png) && systemTypeInstance != typeof(TextAsset))
            {
                Texture2D texture = ReadPng(png, path);
                asset = systemTypeInstance == typeof(Sprite) ? new Sprite { name = path, texture = texture } : (Object)texture;
            }
            else if (systemTypeInstance == typeof(TextAsset) && File.Exists(txt))
            {
                asset = new TextAsset { name = path, text = File.ReadAllText(txt) };
            }
            return cache[(path, systemTypeInstance)] = asset;
        }

        private static Texture2D ReadPng(string file, string name)
        {
            byte[] bytes = File.ReadAllBytes(file);
            Texture2D texture = Decode(bytes) ?? new Texture2D(8, 8);
            texture.name = name;
            return texture;
        }

        /// <summary>Reads a PNG's size from its header; null for anything else.</summary>
        internal static Texture2D Decode(byte[] bytes)
        {
            if (bytes.Length > 24 && bytes[0] == 0x89 && bytes[1] == (byte)'P' && bytes[2] == (byte)'N' && bytes[3] == (byte)'G')
                return new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20)) { data = bytes };
            return null;
        }

        private static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public void SetColor(string propertyName, Color value) { }
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };
        public Material material { get { return materials[0]; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    /// <summary>The legacy particle emitter: only its emission settings, nothing is drawn.</summary>
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minEmission, maxEmission;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public Color backgroundColor = Color.black;

        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
                return g == null ? null : g.GetComponent<Camera>();
            }
        }
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: logs what would play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true after Play until Stop is called, unlike Unity, where it turns
            // false once the clip finishes.
            isPlaying = true;
            Host.Log("sound: play " + (clip == null ? "(none)" : clip.name));
        }

        public void Stop()
        {
            if (isPlaying) Host.Log("sound: stop " + (clip == null ? "(none)" : clip.name));
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Host.Log("sound: once " + (clip == null ? "(none)" : clip.name));
        }
    }
}
