// Stand-in for the Unity engine: values, components and the static engine classes the scripts call.
// Nothing is drawn or played: sounds and opened URLs are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class Sprite : Object
    {
        internal Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Texture2D : Object
    {
        internal Texture2D(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        internal AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Animator : Behaviour
    {
        // 最後に再生したステート（ホストの画面表示用）
        public string stateName { get; private set; }

        public void Play(string stateName)
        {
            this.stateName = stateName;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            // layer and normalizedTime are ignored here, unlike Unity, which starts the state on
            // that layer at that normalized time.
            this.stateName = stateName;
        }
    }

    public class Camera : Behaviour
    {
        // 画面の中心をワールドの原点とする
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Only shifts by half the screen size in this stub, whereas Unity's ScreenToWorldPoint
            // uses the camera's position and projection.
            return new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        int playedFrame = -1;

        public bool isPlaying
        {
            // True only during the frame in which Play was called in this stub, whereas Unity
            // keeps it true until the clip finishes.
            get { return clip != null && playedFrame == Time.frameCount; }
        }

        public void Play()
        {
            if (clip == null) return;
            playedFrame = Time.frameCount;
            Console.WriteLine("[Sound] " + clip.name);
        }

    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone
        {
            // Always true in this stub, unlike Unity, where it turns true only once the operation
            // has finished.
            get { return true; }
        }
    }

    public static class Time
    {
        internal static double now;
        public static float timeScale = 1f;

        public static float deltaTime
        {
            // Fixed at one sixtieth of a second in this stub, unlike Unity, where deltaTime is the
            // measured frame time scaled by timeScale.
            get { return 1f / 60f; }
        }

        public static float time
        {
            get { return (float)now; }
        }

        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public static class Input
    {
        internal static int mouseDownFrame = -1;
        public static Vector3 mousePosition;

        public static bool GetMouseButtonDown(int button)
        {
            // Only the left button (0) can report a press in this stub, whereas Unity also reports
            // the other mouse buttons.
            return button == 0 && mouseDownFrame == Time.frameCount;
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static string version
        {
            // Always "1.0" in this stub, unlike Unity, which returns the version set in the
            // project's player settings.
            get { return "1.0"; }
        }

        // 環境変数 PERSISTENT_DATA_PATH（テストごとに別の場所にできる）
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EscapeSevenJewel");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[URL] " + url);
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; }

        public static void Log(object message)
        {
            Console.WriteLine("[Log] " + message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("[Warning] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + message);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    // persistentDataPath の PlayerPrefs.json に保存する
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                    {
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}

namespace UnityEngine.UI
{
    // using UnityEngine.UI のためだけの名前空間
    internal static class Namespace
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
