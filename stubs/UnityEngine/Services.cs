// Stand-in for Unity's small services: Debug, Application, Cursor, PlayerPrefs, GUI, Texture,
// Material, LineRenderer, AudioSource, Animator, Social (Play Games) and the Inspector attributes.
// Nothing is drawn or played: what happens is printed, and state is kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    public static class Application
    {
        /// <summary>
        /// Only prints the URL in quotes, where Unity's OpenURL hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open URL \"" + url + "\""); }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    /// <summary>Ints kept in a text file, one "key=value" a line, written on each set. The file is
    /// PLAYERPREFS_FILE, or playerprefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

        internal static void Load()
        {
            values.Clear();
            if (File.Exists(path))
                foreach (var line in File.ReadAllLines(path).Where(l => l.Contains('=')))
                    values[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int value) ? value : defaultValue; }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            // The whole file is rewritten on every SetInt, whereas Unity keeps changes in memory
            // until PlayerPrefs.Save or a normal quit.
            File.WriteAllLines(path, values.Select(v => v.Key + "=" + v.Value));
        }
    }

    public class GUIContent
    {
        public static readonly GUIContent none = new GUIContent();
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;

        public static void DrawTexture(Rect position, Texture image) { EngineHost.Draws.Add((image, position, color)); }
        /// <summary>
        /// The content is ignored and only a rectangle in backgroundColor is recorded, where
        /// Unity's Box also draws the content.
        /// </summary>
        public static void Box(Rect position, GUIContent content) { EngineHost.Draws.Add((null, position, backgroundColor)); }
    }

    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        public Material material;
        internal Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("play " + name);
        }

        public void Stop()
        {
            isPlaying = false;
            Console.WriteLine("stop " + name);
        }
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            Console.WriteLine("animator " + gameObject.name + " " + name + " " + value);
        }
    }

    /// <summary>The Play Games service: keeps each achievement's progress and reports success.</summary>
    public static class Social
    {
        internal static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Social.progress[achievementID] = Math.Max(progress, Social.progress.GetValueOrDefault(achievementID));
            Console.WriteLine("achievement " + achievementID + " progress " + Social.progress[achievementID]);
            // The callback always gets true here, where Unity passes the active platform's result,
            // which can be false.
            callback(true);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("analytics \"" + customEventName + "\" " + string.Join(", ", eventData.Select(e => e.Key + "=" + e.Value)));
        }
    }
}
