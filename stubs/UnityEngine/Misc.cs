// Stand-in for the Unity engine's saved settings, immediate-mode GUI, materials, colliders, animation and
// audio. Nothing is drawn or heard: GUI.Label, Animation.CrossFade and AudioSource.Play print instead.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // Kept in memory; Save() writes them to the file that Use() names and the next run reads.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        public static void Use(string path)
        {
            file = path;
            values.Clear();
            if (File.Exists(path))
                foreach (var line in File.ReadAllLines(path).Select(l => l.Split('=', 2)))
                    values[line[0]] = line[1];
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0;
        public static float GetFloat(string key) =>
            values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0;
        public static void SetInt(string key, int value) => values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public static void Save() => File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
    }

    public class GUIStyleState { public Texture2D background; }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) => fontSize = other.fontSize;
    }

    public class GUISkin { public GUIStyle label = new GUIStyle(), box = new GUIStyle(); }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        // The label drawn last frame, and this frame; a label is printed when it first shows.
        internal static string shown, drawn;
        public static void Box(Rect position, string text, GUIStyle style) { }

        public static void Label(Rect position, string text)
        {
            if (text != shown && text != drawn) Console.WriteLine(text);
            drawn = text;
        }
    }

    public class Texture2D : Object
    {
        Color[] pixels;
        public Texture2D(int width, int height) => pixels = new Color[width * height];
        public void SetPixels(Color[] colors) => pixels = colors;
        public void Apply() { }
    }

    public class Material : Object { public Vector2 mainTextureOffset; }

    public class Collider : Component { public bool isTrigger; }

    // Placed at its object's position, rotation ignored.
    public class BoxCollider : Collider { public Vector3 size; }

    public class Collision { public GameObject gameObject; }

    public class Animation : Component
    {
        public void CrossFade(string animation, float fadeLength) => Console.WriteLine("Animation: " + animation);
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() => Console.WriteLine("Sound: " + clip.name);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }

    // The host calls the handlers that the scene wires; a button that is not interactable takes none.
    public class Button : Component
    {
        public bool interactable = true;
        public Action onClick, onPointerDown, onPointerUp;
    }
}
