// Stand-in for the Unity engine, written for this project: the player loop that Unity runs and
// that the host drives here. It draws nothing and lays nothing out; game time is simulated.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const double FrameTime = 1 / 30.0;
        static double time;
        static int frame;
        /// <summary>Index of the loaded scene, -1 before the first load.</summary>
        public static int scene = -1;
        /// <summary>The builder of each scene index, as the host registers them.</summary>
        public static readonly Dictionary<int, System.Action> Scenes = new Dictionary<int, System.Action>();
        /// <summary>Every object of the loaded scene, in creation order; prefabs are not among them.</summary>
        public static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<(GameObject obj, double due)> destroys = new List<(GameObject, double)>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
        static int? pendingScene;
        static AsyncOperation loading;

        /// <summary>Takes a hierarchy the host built out of the scene, as a prefab asset.</summary>
        public static GameObject Prefab(GameObject root)
        {
            Objects.Remove(root);
            foreach (var child in root.transform.children) Prefab(child.gameObject);
            return root;
        }

        public static void Run(double seconds)
        {
            for (var end = time + seconds - 1e-9; time < end;) RunFrame();
        }

        public static void RunFrame()
        {
            frame++;
            time = frame * FrameTime;
            var behaviours = Objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours)
                if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours)
                if (b.started && Live(b)) Call(b, "Update");
            foreach (var r in routines.ToList())
            {
                // A disabled owner drops its coroutines here; Unity stops them only when the
                // object is deactivated or destroyed.
                if (!Live(r.owner)) routines.Remove(r);
                else if (frame > r.frame && time >= r.due - 1e-9) Step(r);
            }
            foreach (var d in destroys.Where(d => d.due <= time + 1e-9).ToList())
            {
                destroys.Remove(d);
                Kill(d.obj);
            }
            if (loading != null)
            {
                // Progress rises 0.3 a frame up to 0.9 and the scene swaps a frame later, whatever
                // the scene's size; Unity's progress follows the real load.
                if (loading.progress < 0.9f) loading.progress = System.Math.Min(0.9f, loading.progress + 0.3f);
                else { Swap(loading.scene); loading.isDone = true; loading = null; }
            }
            if (pendingScene is int index) Swap(index);
        }

        static bool Live(Behaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        internal static void Call(Component c, string name)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                methods[key] = m;
            }
            m?.Invoke(c, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner, routine = routine };
            routines.Add(r);
            Step(r);
            return r;
        }

        static void Step(Coroutine r)
        {
            if (!r.routine.MoveNext()) { routines.Remove(r); return; }
            r.frame = frame;
            // Anything other than WaitForSeconds, a nested coroutine included, resumes on the next
            // frame; Unity waits for a yielded coroutine to finish.
            r.due = r.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        internal static void Destroy(GameObject obj, float t) => destroys.Add((obj, time + t));

        static void Kill(GameObject obj)
        {
            if (obj.destroyed) return;
            obj.transform.SetParent(null);
            Gone(obj);
        }

        static void Gone(GameObject obj)
        {
            obj.destroyed = true;
            Objects.Remove(obj);
            foreach (var child in obj.transform.children) Gone(child.gameObject);
        }

        internal static void LoadScene(int index) => pendingScene = index;

        internal static AsyncOperation LoadSceneAsync(int index) => loading = new AsyncOperation { scene = index };

        /// <summary>Destroys every scene object, builds the scene, then wakes it.</summary>
        static void Swap(int index)
        {
            foreach (var o in Objects) o.destroyed = true;
            Objects.Clear();
            routines.Clear();
            destroys.Clear();
            pendingScene = null;
            scene = index;
            Scenes[index]();
            foreach (var c in Objects.SelectMany(o => o.components).ToList()) Call(c, "Awake");
        }
    }
}
