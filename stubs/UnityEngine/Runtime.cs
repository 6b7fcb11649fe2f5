// Stand-ins for Unity's coroutine and yield types, Time, Random, Mathf, PlayerPrefs, Debug,
// Resources, Application, Handheld and Screen: only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool _isDone;

        public bool isDone
        {
            get { return _isDone; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _waiting;
        internal bool _done;
        internal bool _stopped;
        private int _frame;
        private float _until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal void Wait(object instruction)
        {
            _waiting = instruction;
            _frame = Time.frameCount;
            if (instruction is WaitForSeconds w) _until = Time.time + w._seconds;
        }

        internal bool IsReady(bool endOfFrame)
        {
            if (_done || _stopped || _owner.IsDead) return false;
            switch (_waiting)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case WaitForSeconds _:
                    return !endOfFrame && Time.time >= _until;
                case Coroutine other:
                    return !endOfFrame && (other._done || other._stopped);
                case AsyncOperation op:
                    return !endOfFrame && op.isDone;
                default:
                    return !endOfFrame && Time.frameCount > _frame;
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        /// <summary>
        /// Every clock moves only by the step the host passes in, so realtimeSinceStartup follows
        /// simulated frames rather than the wall clock as it does in Unity.
        /// </summary>
        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
            unscaledTime += seconds;
            realtimeSinceStartup += seconds;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = time = unscaledDeltaTime = unscaledTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed)
        {
            _random = new System.Random(seed);
        }

        public static float value
        {
            get { return (float)_random.NextDouble(); }
        }

        public static int Range(int min, int max)
        {
            return min >= max ? min : _random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)_random.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Abs(float value) { return Math.Abs(value); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static int Clamp(int value, int min, int max) { return Math.Clamp(value, min, max); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process and Save does nothing,
        /// unlike Unity, which writes them to disk so they survive a restart.
        /// </summary>
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return _values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return _values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { _values[key] = value; }
        public static void SetString(string key, string value) { _values[key] = value; }
        public static void DeleteKey(string key) { _values.Remove(key); }
        public static void DeleteAll() { _values.Clear(); }
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>
    /// Reads Resources/ beside the assembly. A text asset is any file named path plus an extension.
    /// A sprite sheet is a .txt file listing its sprite names, one a line; a folder holds such files.
    /// </summary>
    public static class Resources
    {
        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            // Only TextAsset can be loaded and any other type gives null, unlike Unity, which also
            // loads sprites, prefabs and other assets.
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(full) } as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string full = Path.Combine(Root, path);
            IEnumerable<string> files = Directory.Exists(full)
                ? Directory.GetFiles(full, "*.txt").OrderBy(f => f, StringComparer.Ordinal)
                : File.Exists(full + ".txt") ? new[] { full + ".txt" } : new string[0];
            // Each line becomes a Sprite that carries only its name and no image, unlike Unity,
            // which loads the sprites from the texture.
            var sprites = files.SelectMany(File.ReadAllLines).Select(l => l.Trim()).Where(l => l.Length > 0)
                .Select(l => new Sprite { name = l });
            return sprites.OfType<T>().ToArray();
        }

        public static void UnloadAsset(Object assetToUnload) { }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage { English, French }

    public static class Application
    {
        /// <summary>Set by the host: this machine has no network, so the default is not reachable.</summary>
        public static NetworkReachability internetReachability { get; set; }
        /// <summary>
        /// A fixed value, unlike Unity, where version is a read-only property taken from the build
        /// settings.
        /// </summary>
        public static string version = "1.0";
        public static readonly List<string> openedURLs = new List<string>();

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("[open url] " + url);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return Host.QueueLoad(index);
        }

        /// <summary>Loads scene index at the end of the frame; the saved values are kept.</summary>
        public static void LoadLevel(int index)
        {
            Host.QueueLoad(index);
        }

        internal static void Reset()
        {
            internetReachability = NetworkReachability.NotReachable;
            openedURLs.Clear();
        }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        /// <summary>
        /// Only prints the path and returns true at once, unlike Unity, which pauses the game while
        /// the movie plays.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Console.WriteLine("[movie] " + path);
            return true;
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes, unlike Unity, where these report the actual screen.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type;

        public RequireComponent(Type requiredComponent)
        {
            m_Type = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
