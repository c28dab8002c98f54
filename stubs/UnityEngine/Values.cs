// Stand-in for the Unity engine, written for this project: plain values and static services.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        /// <summary>
        /// Angles are stored as passed, so Euler(0, 0, -27).eulerAngles.z reads -27 here; Unity
        /// reads angles back in 0 to 360, giving 333.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / System.Math.PI);
        public const float Infinity = float.PositiveInfinity;
        public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
        public static float Clamp01(float value) => System.Math.Clamp(value, 0f, 1f);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        /// <summary>Excludes the upper bound.</summary>
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
    }

    /// <summary>The mouse, as the pointer in EventSystems moves and presses it.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool held, pressed;
        /// <summary>
        /// The button number is ignored, so all buttons share one state; Unity tracks each button
        /// on its own.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => pressed;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    public static class Application
    {
        public static event System.Action quitting;
        /// <summary>
        /// This only raises quitting; Unity also closes the player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Writes a line naming the clip while the volume is above 0.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && AudioListener.volume > 0) System.Console.WriteLine($"[sound] {clip.name}");
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The last trigger set, for the screen.</summary>
        public string trigger;
        public void SetTrigger(string name) => trigger = name;
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1;
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }

    public class Collider2D : Behaviour
    {
        /// <summary>The box around the object's position.</summary>
        public Vector2 size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>The first collider of an active object whose box holds the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            // Direction and distance are ignored and only the origin's box test counts; Unity
            // casts a ray along direction.
            foreach (var o in Engine.Objects)
            {
                var c = o.GetComponent<Collider2D>();
                var p = o.transform.position;
                if (c != null && o.activeInHierarchy && System.Math.Abs(origin.x - p.x) <= c.size.x / 2 && System.Math.Abs(origin.y - p.y) <= c.size.y / 2)
                    return new RaycastHit2D { collider = c };
            }
            return new RaycastHit2D();
        }
    }
}
