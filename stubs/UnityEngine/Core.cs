// Stand-in of the rest of the Unity engine that the game's scripts call: maths, time, random,
// input, screen, camera and ray casts, plain moving bodies, and the device parts that only record
// (audio, animation, Android calls, URLs). Plain and deterministic: no renderer, no physics engine.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString() { return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")"; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Sin(float f) { return (float)Math.Sin(f); }

        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();
        private static int seedValue;

        /// <summary>Reseeds the one generator that both Range overloads use.</summary>
        public static int seed
        {
            get { return seedValue; }
            set { seedValue = value; generator = new System.Random(value); }
        }

        /// <summary>From min up to, but not including, max.</summary>
        public static int Range(int min, int max) { return max <= min ? min : (int)(min + (long)(generator.NextDouble() * ((long)max - min))); }

        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
    }

    public static class Time
    {
        internal static float realtime;
        internal static float scaledTime;

        /// <summary>Moves by EngineHost.FrameStep each frame, so runs repeat exactly.</summary>
        public static float realtimeSinceStartup { get { return realtime; } }

        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>Set by the host for one frame (EngineHost.SetTouch, EngineHost.PressKey).</summary>
    public static class Input
    {
        internal static Vector2? touch;
        internal static KeyCode? keyDown, keyUp;

        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }

        public static Touch GetTouch(int index) { return new Touch { phase = TouchPhase.Began, position = touch.Value }; }

        public static bool GetKeyDown(KeyCode key) { return keyDown == key; }

        public static bool GetKeyUp(KeyCode key) { return keyUp == key; }
    }

    /// <summary>Its size is set by the host.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 800;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>The folder that the setting UNITY_PERSISTENT_DATA_PATH names; by default one in the
        /// user's local application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Gemas");
            }
        }

        /// <summary>No browser here: the URL is printed.</summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        /// <summary>Ends the host's loop.</summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    /// <summary>Only reached on Android: calls are logged and answer nothing.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject " + className + "." + methodName);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("AndroidJavaClass " + className + "." + fieldName);
            return default(T);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    /// <summary>A named placeholder: no sound data.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>No audio device: each sound is named in the log.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() { PlayOneShot(clip); }

        public void PlayOneShot(AudioClip clip) { Debug.Log("[audio] " + name + ": " + (clip == null ? "(none)" : clip.name)); }
    }

    /// <summary>Records the last trigger set: there are no animations to play.</summary>
    public class Animator : Behaviour
    {
        public string lastTrigger;

        public void SetTrigger(string name) { lastTrigger = name; }
    }

    /// <summary>A plain moving body, not a physics engine: a force sets it moving, gravity pulls it
    /// down each fixed step, nothing collides.</summary>
    public class Rigidbody : Component
    {
        internal Vector3 velocity;

        /// <summary>A push away from the explosion, for one fixed step, weaker further out.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            float length = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            if (length <= explosionRadius)
            {
                Vector3 direction = length > 0f ? (1f / length) * d : new Vector3(0f, 1f, 0f);
                velocity = velocity + (explosionForce * (1f - length / explosionRadius) * EngineHost.FrameStep) * direction;
            }
        }

        internal void Step(float dt)
        {
            transform.position = transform.position + dt * velocity;
            velocity = velocity + new Vector3(0f, -9.81f * dt, 0f);
        }
    }

    /// <summary>A unit box around its object's position, scaled with it.</summary>
    public class Collider : Component { }

    public class Canvas : Behaviour { }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    /// <summary>A plain orthographic camera looking along +z, fitted to Screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                GameObject go = EngineHost.FindObjects(g => g.GetComponent<Camera>() != null).LastOrDefault();
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        private float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 c = transform.position;
            Vector3 origin = new Vector3(c.x + (position.x / Screen.width - 0.5f) * 2f * HalfWidth,
                c.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z);
            return new Ray(origin, new Vector3(0f, 0f, 1f));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / (2f * HalfWidth) + 0.5f, (position.y - c.y) / (2f * orthographicSize) + 0.5f, position.z - c.z);
        }
    }

    public static class Physics
    {
        /// <summary>The nearest active collider that the ray passes through; a ray with no direction hits nothing.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject go in EngineHost.FindObjects(g => g.GetComponent<Collider>() != null))
            {
                float? distance = Distance(ray, go.transform.position, go.transform.lossyScale);
                if (distance.HasValue && distance.Value < nearest)
                {
                    nearest = distance.Value;
                    hitInfo.collider = go.GetComponent<Collider>();
                }
            }
            return hitInfo.collider != null;
        }

        private static float? Distance(Ray ray, Vector3 centre, Vector3 scale)
        {
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] c = { centre.x, centre.y, centre.z }, h = { Math.Abs(scale.x) / 2f, Math.Abs(scale.y) / 2f, Math.Abs(scale.z) / 2f };
            float enter = 0f, exit = float.MaxValue;
            for (int a = 0; a < 3; a++)
            {
                if (d[a] == 0f)
                {
                    if (Math.Abs(o[a] - c[a]) > h[a])
                    {
                        return null;
                    }
                    continue;
                }
                float t1 = (c[a] - h[a] - o[a]) / d[a], t2 = (c[a] + h[a] - o[a]) / d[a];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            bool moves = d[0] != 0f || d[1] != 0f || d[2] != 0f;
            return moves && enter <= exit ? enter : (float?)null;
        }
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }

        public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}
