// Stand-in for the Unity engine (UnityEngine): time, input, the application, the log, PlayerPrefs kept
// in a file, and the plain media and service pieces the scripts use (camera, animation, audio, the games
// service's sign-in and leaderboard, a screenshot). What the player would see is printed on its own line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // A fixed frame time.
    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static int frameCount { get; internal set; }
        public static float time => frameCount * deltaTime;
    }

    public enum KeyCode { Escape, LeftArrow, RightArrow, DownArrow }

    // The host feeds the device's keys and the one touch (as the mouse) frame by frame.
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool pressed, pressedNow, releasedNow;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && pressedNow;
        public static bool GetMouseButtonUp(int button) => button == 0 && releasedNow;

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static void Touch(bool down, Vector2 at)
        {
            pressedNow = down && !pressed;
            releasedNow = !down && pressed;
            pressed = down;
            mousePosition = at;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            pressedNow = releasedNow = false;
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("the application quits");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
    }

    // Kept in a text file of key=value lines: PLAYERPREFS names it, else PlayerPrefs.txt in the working folder.
    public static class PlayerPrefs
    {
        private static string _path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
        private static Dictionary<string, string> _data;

        public static string FilePath
        {
            get => _path;
            set { _path = value; _data = null; }
        }

        private static Dictionary<string, string> Data
        {
            get
            {
                if (_data != null) return _data;
                _data = new Dictionary<string, string>();
                if (File.Exists(_path))
                    foreach (var line in File.ReadAllLines(_path))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) _data[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                    }
                return _data;
            }
        }

        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) =>
            Data.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Data.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        private static void Set(string key, string value)
        {
            Data[key] = value;
            File.WriteAllLines(_path, Data.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    // A blank placeholder clip: a name and a length, nothing animated.
    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        public readonly List<AnimationClip> clips = new List<AnimationClip>();
        private AnimationClip _playing;
        private float _end;

        public AnimationClip GetClip(string clipName) => clips.Find(c => c.name == clipName);
        public bool IsPlaying(string clipName) => _playing?.name == clipName && Time.time < _end;

        public bool Play(string clipName)
        {
            _playing = GetClip(clipName);
            if (_playing == null) return false;
            _end = Time.time + _playing.length;
            Console.WriteLine("animation: " + clipName);
            return true;
        }
    }

    public class AudioClip : Object
    {
        public float length = 0.5f;
    }

    // Nothing is heard: a source plays for its clip's length.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        private float _end;

        public bool isPlaying => Time.time < _end;
        public void Play() => _end = Time.time + clip.length;
        public void PlayOneShot(AudioClip oneShot, float volumeScale) => _end = Math.Max(_end, Time.time + oneShot.length);
    }

    public class Texture2D : Object
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public static class Screen
    {
        public const int width = 1080, height = 1920;
    }

    // A screenshot of the stand-in's screen: blank, of the screen's size.
    public static class ScreenCapture
    {
        public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Screen.width, Screen.height) { name = "Screenshot" };
    }

    // The games service's player; signing in always succeeds.
    public class LocalUser
    {
        public string userName = "Player";
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            if (!authenticated) Console.WriteLine("sign-in: " + userName + " signs in to the games service");
            authenticated = true;
            callback(true);
        }
    }

    // The games service: leaderboards keep each player's best score while the program runs.
    public static class Social
    {
        public static LocalUser localUser { get; private set; } = new LocalUser();
        private static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated) boards[board] = Math.Max(score, boards.GetValueOrDefault(board));
            callback(localUser.authenticated);
        }

        public static void ShowLeaderboardUI() =>
            Console.WriteLine("leaderboard: " + (boards.Count == 0 ? "no scores yet" : string.Join(", ", boards.Select(b => b.Key + " best " + b.Value))));

        internal static void Reset()
        {
            boards.Clear();
            localUser = new LocalUser();
        }
    }
}

namespace UnityEngine.UI
{
    // The namespace the scripts name; they use none of its types.
    internal class Placeholder { }
}
