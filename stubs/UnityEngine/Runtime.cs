// A plain stand-in for the Unity engine, not Unity itself: time, input held by the host, the cursor, the log,
// assets, saved preferences and the components that only hold what scripts set (no sound, no drawing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    /// <summary>Keys and buttons ("Jump", "Fire1", "Dash") are held and released by the host between frames.</summary>
    public static class Input
    {
        // The frame on which it is first held, and the frame after its release (0 while held).
        internal static readonly Dictionary<string, (int down, int up)> keys = new Dictionary<string, (int, int)>();

        public static void Hold(string button) => keys[button] = (Time.frameCount + 1, 0);
        public static void Hold(KeyCode key) => Hold(key.ToString());

        public static void Release(string button)
        {
            if (keys.TryGetValue(button, out var key))
            {
                keys[button] = (key.down, Time.frameCount + 1);
            }
        }

        public static void Release(KeyCode key) => Release(key.ToString());

        public static bool GetButton(string buttonName) => keys.TryGetValue(buttonName, out var key) && key.up == 0;
        public static bool GetButtonDown(string buttonName) => keys.TryGetValue(buttonName, out var key) && key.down == Time.frameCount;
        public static bool GetKey(KeyCode key) => GetButton(key.ToString());
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        public static bool GetKeyUp(KeyCode key) => keys.TryGetValue(key.ToString(), out var held) && held.up == Time.frameCount;

        /// <summary>
        /// The axis name is ignored here: every axis reads the left and right arrows, where Unity
        /// reads the named axis from its input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName) => (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Set by Quit for the host; no process ends.</summary>
        public static bool isQuitting { get; internal set; }

        public static void Quit() => isQuitting = true;
    }

    /// <summary>
    /// Load here never gives null, even for a path with no asset, unlike Unity.
    /// </summary>
    public static class Resources
    {
        // A blank placeholder asset named by its path.
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };

        public static void UnloadUnusedAssets() { }
    }

    /// <summary>Kept in a plain file of key=value lines, so that a save outlives the run; the host may set its place.</summary>
    public class PlayerPrefs
    {
        static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity", "PlayerPrefs.txt");
        static Dictionary<string, string> values;

        // Setting it, even to the same place, reads the file again.
        public static string path
        {
            get => file;
            set
            {
                file = value;
                values = null;
            }
        }

        static Dictionary<string, string> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key), out var value) ? value : defaultValue;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var value) ? (int)value : 0;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;
    }

    public class Camera : Component
    {
        public float aspect = 16f / 9f;
        public float orthographicSize = 5;

        public static Camera main => Engine.LiveComponents().OfType<Camera>().FirstOrDefault();
    }

    public class CanvasGroup : Component
    {
        float value = 1;

        // Kept between 0 and 1, as in Unity.
        public float alpha
        {
            get => value;
            set => this.value = Math.Clamp(value, 0, 1);
        }
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = new Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
