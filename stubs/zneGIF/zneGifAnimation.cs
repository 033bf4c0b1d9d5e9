/*
 * Small working replacement of the GIF plugin (not the original): LoadGifClipByUrl downloads the
 * GIF through WWW, decodes its frames with StbImageSharp and shows the current frame as the
 * renderer's materials[0].mainTexture; the clip reports its status and any error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using UnityEngine;

namespace zneGIF
{
    public class Clip
    {
        public enum STATUS { NONE, LOADING, DONE }

        internal STATUS status = STATUS.NONE;
        internal string error;
        internal readonly List<Texture2D> frames = new List<Texture2D>();
        internal readonly List<float> delays = new List<float>();

        public STATUS GetStatus() { return status; }
        public string GetError() { return error; }

        internal void Decode(byte[] gif, string url)
        {
            try
            {
                foreach (AnimatedFrameResult frame in ImageResult.AnimatedGifFramesFromStream(new MemoryStream(gif)))
                {
                    frames.Add(new Texture2D(frame.Width, frame.Height) { name = url + "#" + frames.Count });
                    delays.Add(Math.Max(frame.DelayInMs, 20) / 1000f);
                }
                if (frames.Count == 0) error = "no frames";
            }
            catch (Exception e) { error = e.Message; }
            status = STATUS.DONE;
        }
    }
}

public class zneGifAnimation : MonoBehaviour
{
    public zneGIF.Clip _clip = new zneGIF.Clip();
    private int frame;
    private float shownAt;

    public void LoadGifClipByUrl(string url)
    {
        _clip = new zneGIF.Clip { status = zneGIF.Clip.STATUS.LOADING };
        frame = 0;
        StartCoroutine(Load(_clip, url));
    }

    private IEnumerator Load(zneGIF.Clip clip, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            clip.error = www.error;
            clip.status = zneGIF.Clip.STATUS.DONE;
            yield break;
        }
        clip.Decode(www.bytes, url);
        Show();
    }

    void Update()
    {
        if (_clip.frames.Count == 0 || Time.time - shownAt < _clip.delays[frame]) return;
        frame = (frame + 1) % _clip.frames.Count;
        Show();
    }

    private void Show()
    {
        if (_clip.frames.Count == 0) return;
        shownAt = Time.time;
        Renderer renderer = GetComponent<Renderer>();
        if (renderer != null && renderer.materials.Length > 0) renderer.materials[0].mainTexture = _clip.frames[frame];
    }
}
