// Stand-in for the rest of the game engine's API that the scripts touch (UnityEngine): log, application,
// saved preferences, input, screen, quality, and the rendering and sound components, which keep their
// values without drawing or playing anything.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool isQuitting { get; private set; }
        // Reachable only when CONFIG_HOST points the config URLs at a server on this machine.
        public static NetworkReachability internetReachability =>
            string.IsNullOrEmpty(Environment.GetEnvironmentVariable("CONFIG_HOST")) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
    }

    // Kept in a file that outlives the run (PREFS_FILE, else playerprefs.txt here), a key a line.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string Path => Environment.GetEnvironmentVariable("PREFS_FILE") ?? "playerprefs.txt";
        static Dictionary<string, string> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, string>();
                if (File.Exists(Path))
                    foreach (var line in File.ReadAllLines(Path))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) data[line[..i]] = Uri.UnescapeDataString(line[(i + 1)..]);
                    }
                return data;
            }
        }
        public static void Save() => File.WriteAllLines(Path, Data.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value)));
        static void Set(string key, string value) { Data[key] = value; Save(); }
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) { Data.Remove(key); Save(); }
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) ? v : defaultValue;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public enum ShadowQuality { Disable, HardOnly, All }
    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }
    public static class QualitySettings
    {
        public static ShadowQuality shadows = ShadowQuality.All;
        public static float shadowDistance = 60;
        public static int antiAliasing;
        public static AnisotropicFiltering anisotropicFiltering;
        // Keeps nothing: no quality level is read here.
        public static void SetQualityLevel(int index) { }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, orthographicSize = 5, farClipPlane = 1000;
        public int cullingMask = -1;
    }

    public class Animator : Behaviour
    {
        // Keeps nothing: no animation plays here.
        public void Play(string stateName) { }
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        // Keeps nothing: no sound plays here.
        public void Play() { }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }
    public class Renderer : Component
    {
        public bool enabled = true;
    }
    public class MeshRenderer : Renderer
    {
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] Material[] instances;
        // Instance copies named "NAME (Instance)", made on first access, as the engine does.
        public Material[] materials
        {
            get => instances ??= sharedMaterials.Select(m => new Material { name = m.name + " (Instance)", mainTexture = m.mainTexture, color = m.color }).ToArray();
        }
    }
    public class LineRenderer : Renderer
    {
        public int positionCount;
        // Keeps nothing: no line is drawn here.
        public void SetPositions(Vector3[] p) { }
    }
    public class TextMesh : Component
    {
        public string text;
    }

    public enum TextAnchor { UpperLeft }
    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }
    public static class GUI
    {
        // The labels drawn this frame, for the host's `show`.
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }
    public static class Gizmos
    {
        public static Matrix4x4 matrix;
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
