// Stand-in for the Unity engine (UnityEngine): values, renderers, colliders, sound, input and the player's
// settings, with only the members that MathDunk's scripts and its host example use. Not Unity.
// Nothing is drawn or simulated: renderers and colliders hold their state, the physics engine and the touch
// screen are reported by the host, sounds and opened pages are printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Prints only x and y with up to two decimals, unlike Unity, which also prints z.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##})", x, y);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // int: max 제외
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);

        // float: max 포함
        public static float Range(float min, float max) => min + (max - min) * (random.Next(0, 16777217) / 16777216f);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// A plain field that Engine.Frame advances, unlike Unity's read-only Time.time.
        /// </summary>
        public static float time;
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        German,
        Japanese,
        Korean,
        Unknown,
    }

    public static class Application
    {
        /// <summary>
        /// Only stored; frames run whenever the host calls them, unlike Unity, which caps the frame
        /// rate with it.
        /// </summary>
        public static int targetFrameRate { get; set; }

        // 프로세스의 문화권 (LANG=ko_KR.UTF-8 -> Korean)
        public static SystemLanguage systemLanguage => CultureInfo.CurrentCulture.TwoLetterISOLanguageName switch
        {
            "ko" => SystemLanguage.Korean,
            "zh" => SystemLanguage.Chinese,
            "ja" => SystemLanguage.Japanese,
            "de" => SystemLanguage.German,
            "en" => SystemLanguage.English,
            _ => SystemLanguage.Unknown,
        };

        public static void OpenURL(string url) => Console.WriteLine("[open] " + url);
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine's name, unlike Unity's per-device identifier.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    // 파일에 저장되는 설정: 경로는 MATHDUNK_PREFS, 기본값 ~/.mathdunk/playerprefs.txt
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string loadedPath;

        static string path => Environment.GetEnvironmentVariable("MATHDUNK_PREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mathdunk", "playerprefs.txt");

        static Dictionary<string, string> Values()
        {
            if (loadedPath != path)
            {
                loadedPath = path;
                values.Clear();
                if (File.Exists(loadedPath))
                    foreach (string line in File.ReadAllLines(loadedPath).Where(l => l.Contains('=')))
                        values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
            }
            return values;
        }

        /// <summary>
        /// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedPath)));
            File.WriteAllLines(loadedPath, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out string value) && int.TryParse(value, out int number) ? number : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static string GetString(string key, string defaultValue = "") => Values().TryGetValue(key, out string value) ? value : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Any path gives a new asset and never null, unlike Unity, which returns null for a path with
    /// no asset.
    /// </summary>
    public static class Resources
    {
        // 빈 자리표시 에셋, 이름은 경로
        public static T Load<T>(string path) where T : Object, new() => new T { name = path };
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Collider2D : Behaviour
    {
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] " + clip.name);
    }

    // 화면 좌표는 월드 좌표와 같은 단위
    public class Camera : Behaviour
    {
        /// <summary>
        /// Takes the first object with any Camera, unlike Unity, which picks an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y);
    }

    // 터치 화면: 호스트가 누름과 위치를 알려줌
    public static class Input
    {
        static bool held, down, up;
        public static Vector3 mousePosition;

        /// <summary>
        /// The button number is ignored, so every button reads as the one pointer, unlike Unity,
        /// which tracks each button apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;

        public static void SetPointer(bool isHeld, Vector3 position)
        {
            down |= isHeld && !held;
            up |= !isHeld && held;
            held = isHeld;
            mousePosition = position;
        }

        internal static void EndFrame() => down = up = false;
    }

    // 네트워크 없음: 내려받지 않고 빈 글
    public class WWW
    {
        public string text = string.Empty;

        public WWW(string url)
        {
        }
    }
}
