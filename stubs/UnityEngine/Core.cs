// Stand-in for the Unity engine's value types, assets, built-in components and services as the
// game's scripts call them: math, time, logging, attributes, cameras, canvases, audio, resources,
// screen, application and immediate-mode GUI. There is no renderer, audio or browser here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0);
    }

    [Serializable]
    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    [Serializable]
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        /// <summary>An int from minInclusive up to, not including, maxExclusive.</summary>
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HelpURLAttribute : Attribute
    {
        public HelpURLAttribute(string url) { }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here, while Unity's CreateInstance also calls the object's
        /// Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    /// <summary>Blank art: a named placeholder with no pixels.</summary>
    public class Sprite : Object { }

    /// <summary>A named clip with no samples.</summary>
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Resources
    {
        /// <summary>Folder searched for folders named "Resources"; the program's own folder unless set.</summary>
        public static string root = AppContext.BaseDirectory;

        /// <summary>Loads a text asset from a file of that path, any extension, in a Resources folder.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Any type other than TextAsset gives null here, while Unity also loads sprites, clips
            // and other assets from Resources folders; when several files match, the one the
            // directory search finds first is used.
            if (typeof(T) != typeof(TextAsset) || !Directory.Exists(root)) return null;
            string file = Directory.GetDirectories(root, "Resources", SearchOption.AllDirectories)
                .SelectMany(dir => Directory.GetFiles(dir, path + ".*"))
                .FirstOrDefault();
            return file == null ? null : (T)(Object)new TextAsset(File.ReadAllText(file));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This is a fixed, writable field here, whereas Unity's Screen.width is read-only and
        /// gives the real window width.
        /// </summary>
        public static int width = 1920;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        /// <summary>There is no browser here: the address is written out instead.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
        public GUIStyle textArea = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        /// <summary>What was drawn in the last frame's OnGUI calls; nothing is rendered.</summary>
        public static readonly List<(Rect position, string text)> drawn = new List<(Rect, string)>();

        public static void Label(Rect position, string text) => drawn.Add((position, text));
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point relative to the rectangle's position; no camera projection is done.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The result is always true, and the rectangle's rotation and scale are not applied,
            // unlike Unity, which maps the point into the rectangle's local space.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
