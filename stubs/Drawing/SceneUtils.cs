// Stand-in for the studio's Beldero utilities: Screenshotter, SceneFader, SceneObjects, ObjectUtils and the Beldero.Utils extensions (WalkHierarchy<T>, Slice, MarkGC, ColorExt).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

// GrabFrame writes a blank placeholder image (1x1 white BMP, no renderer here) under
// persistentDataPath/<folder>; with `encode` the state stays Encoding for EncodingFrames frames.
public class Screenshotter : MonoBehaviour
{
    public enum State { None, Encoding }

    public static State ScreenshotEncodingState;
    public int EncodingFrames = 5;
    int _framesLeft;
    static int _count;

    static Screenshotter() { EngineHost.Resetting += () => { ScreenshotEncodingState = State.None; _count = 0; }; }

    public void GrabFrame(string folder, bool encode)
    {
        string dir = Path.Combine(Application.persistentDataPath, folder ?? "");
        Directory.CreateDirectory(dir);
        string file = Path.Combine(dir, "frame_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + (++_count) + ".bmp");
        var bmp = new byte[58];
        void Put(int at, int v) => BitConverter.GetBytes(v).CopyTo(bmp, at);
        bmp[0] = (byte)'B'; bmp[1] = (byte)'M';
        Put(2, 58); Put(10, 54); Put(14, 40); Put(18, 1); Put(22, 1);
        bmp[26] = 1; bmp[28] = 24; Put(34, 4);
        bmp[54] = bmp[55] = bmp[56] = 255;
        File.WriteAllBytes(file, bmp);
        if (encode)
        {
            ScreenshotEncodingState = State.Encoding;
            _framesLeft = EncodingFrames;
        }
    }

    void Update()
    {
        if (_framesLeft > 0 && --_framesLeft == 0) ScreenshotEncodingState = State.None;
    }
}

public class SceneFader : MonoBehaviour { }

public static class SceneObjects
{
    public static T FirstComponent<T>() where T : Component => Object.FindObjectOfType<T>();
    public static IEnumerable<T> Components<T>() where T : Component => Object.FindObjectsOfType<T>();
}

public static class ObjectUtils
{
    // root and its descendants, parents first; without includeInactive inactive objects are left out with their children.
    public static void WalkHierarchy(Transform root, Action<Transform> action, bool includeInactive)
    {
        if (root == null || (!includeInactive && !root.gameObject.activeInHierarchy)) return;
        action(root);
        var children = new List<Transform>();
        foreach (Transform c in root) children.Add(c);
        foreach (var c in children) WalkHierarchy(c, action, includeInactive);
    }

    // Hides the object at once and destroys it.
    public static void Dispose(Transform t)
    {
        if (t == null) return;
        t.gameObject.SetActive(false);
        Object.Destroy(t.gameObject);
    }
}

namespace Beldero.Utils
{
    public static class BelderoUtilsExtensions
    {
        static readonly HashSet<Material> _marked = new HashSet<Material>();

        static BelderoUtilsExtensions()
        {
            EngineHost.Resetting += () =>
            {
                foreach (var m in _marked) if (m != null) Object.Destroy(m);
                _marked.Clear();
            };
        }

        // Every T on root's descendants (and root itself with includeSelf).
        public static void WalkHierarchy<T>(this Transform root, Action<T> action, bool includeInactive, bool includeSelf) where T : Component
        {
            ObjectUtils.WalkHierarchy(root, t =>
            {
                if (t == root && !includeSelf) return;
                foreach (var c in t.gameObject.GetComponents<T>()) action(c);
            }, includeInactive);
        }

        // s[start..end), a negative index counting from the end.
        public static string Slice(this string s, int start, int end)
        {
            int n = s.Length;
            if (start < 0) start += n;
            if (end < 0) end += n;
            start = Math.Clamp(start, 0, n);
            end = Math.Clamp(end, start, n);
            return s.Substring(start, end - start);
        }

        // Marks a material made at run time to be destroyed with the scene (EngineHost.Reset).
        public static Material MarkGC(this Material m, bool mark)
        {
            if (m != null)
            {
                if (mark) _marked.Add(m);
                else _marked.Remove(m);
            }
            return m;
        }
    }

    public static class ColorExt
    {
        public static bool SameAs(Color32 a, ref Color32 b) => a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a;
    }
}
