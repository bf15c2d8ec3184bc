// Stand-in for the Unity engine (not the real engine): the world of scene objects, the script
// lifecycle, the frame loop and the levels. The host (the example and the tests) registers a builder
// for each level, makes prefabs, reports taps and runs frames through this class. As in Unity, an
// exception that a script throws is printed on one line, and the engine goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroyQueue = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static string pendingLevel;
        static List<(string name, System.Action build)> levels = new List<(string, System.Action)>();
        static bool building, tapped;
        static int frame;

        public static void RegisterLevel(string name, System.Action build) { levels.Add((name, build)); }

        /// <summary>
        /// Builds an object tree as a template for Instantiate: outside the scene, it gets no
        /// messages and is neither found nor unloaded.
        /// </summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            bool wasBuilding = building;
            building = true;
            GameObject root = build();
            building = wasBuilding;
            ForTree(root, go => { go.prefab = true; objects.Remove(go); });
            return root;
        }

        /// <summary>
        /// Input.GetMouseButtonDown(0) is true during the next frame.
        /// </summary>
        public static void Tap() { tapped = true; }

        /// <summary>
        /// One frame: Start where due, FixedUpdate and a physics step (unless the time scale is 0),
        /// Update, coroutines and Invoke timers, then the pending level load and the destroys.
        /// </summary>
        public static void Step()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.down = tapped;
            tapped = false;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && Alive(b)) { b.started = true; b.Send("Start"); }
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour b in Behaviours())
                    if (b.started && Alive(b)) b.Send("FixedUpdate");
                Physics.Step(FrameTime);
            }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Alive(b)) b.Send("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.frame < frame && Time.time + 1e-4f >= r.until && !Advance(r)) routines.Remove(r);
            }
            foreach (var call in invokes.ToArray())
                if (call.time <= Time.time + 1e-4f && invokes.Remove(call) && !call.owner.destroyed) call.owner.Send(call.method);
            Input.down = false;
            if (pendingLevel != null) Load(pendingLevel);
            DestroyQueued();
        }

        /// <summary>
        /// Clears the whole world for a fresh start: objects, levels, time, the random sequence and
        /// the services' state; PlayerPrefs are read again from their file.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) Kill(go);
            objects.Clear();
            destroyQueue.Clear();
            routines.Clear();
            invokes.Clear();
            levels.Clear();
            pendingLevel = null;
            frame = 0;
            tapped = Input.down = false;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Random.generator = new System.Random(0);
            Physics.overlaps.Clear();
            PlayerPrefs.values = null;
            Soomla.Store.SoomlaStore.Reset();
            GoogleMobileAds.Api.RewardBasedVideoAd.Reset();
            AppLovin.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
            Facebook.Unity.FB.Reset();
        }

        internal static List<GameObject> Live() { return objects.FindAll(go => go.activeInHierarchy); }

        internal static List<T> Live<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Live())
                foreach (Component c in go.components)
                    if (c is T t) found.Add(t);
            return found;
        }

        internal static bool IsLive(GameObject go) { return !building && !go.prefab && !go.destroyed && go.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                foreach (Component c in go.components)
                    if (c is MonoBehaviour b) found.Add(b);
            return found;
        }

        static bool Alive(MonoBehaviour b) { return b.live && !b.destroyed && b.gameObject.activeInHierarchy; }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; b.Send("Awake"); }
            if (!b.live && !b.destroyed && b.gameObject.activeInHierarchy) { b.live = true; b.Send("OnEnable"); }
        }

        internal static void Activated(GameObject go, bool nowActive)
        {
            if (building || go.prefab || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                if (nowActive) Wake(b);
                else
                {
                    routines.RemoveAll(r => r.owner == b);
                    if (b.live) { b.live = false; b.Send("OnDisable"); }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activated(child.gameObject, nowActive);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Advance(routine)) routines.Add(routine);
            return new Coroutine();
        }

        // Runs a coroutine to its next yield; false once it has ended or thrown.
        static bool Advance(Routine r)
        {
            if (!Call(r.owner, r.body.GetType().Name.Trim('<').Split('>')[0], r.body.MoveNext)) return false;
            r.frame = frame;
            r.until = Time.time + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }

        /// <summary>
        /// Runs a script's code, as every message, coroutine step, Invoke and button click does: an
        /// exception that it throws is printed on one line (its type and message, the script and
        /// the method), and the engine goes on. False when it threw.
        /// </summary>
        public static bool Call(MonoBehaviour script, string method, Func<bool> code)
        {
            try { return code(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine(e.GetType().Name + ": " + e.Message + " (" + script.GetType().Name + "." + method + ")");
                return false;
            }
        }

        /// <summary>
        /// Unloads every object that DontDestroyOnLoad does not keep, builds the level, wakes its
        /// objects, then sends OnLevelWasLoaded.
        /// </summary>
        static void Load(string name)
        {
            pendingLevel = null;
            int index = levels.FindIndex(level => level.name == name);
            if (index < 0) throw new ArgumentException("No level named " + name);
            foreach (GameObject go in objects)
                if (!Root(go).kept) Kill(go);
            objects.RemoveAll(go => go.destroyed);
            Application.loadedLevel = index;
            Application.loadedLevelName = name;
            HashSet<GameObject> before = new HashSet<GameObject>(objects);
            building = true;
            levels[index].build();
            building = false;
            foreach (GameObject go in objects.ToArray())
                if (!before.Contains(go) && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour b) Wake(b);
            DestroyQueued();
            foreach (MonoBehaviour b in Behaviours())
                if (Alive(b)) b.Send("OnLevelWasLoaded", index);
        }

        static void DestroyQueued()
        {
            foreach (GameObject go in destroyQueue.ToArray())
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                ForTree(go, Kill);
            }
            destroyQueue.Clear();
            objects.RemoveAll(go => go.destroyed);
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        static GameObject Root(GameObject go) { return go.transform.parent == null ? go : Root(go.transform.parent.gameObject); }

        static void ForTree(GameObject go, System.Action<GameObject> action)
        {
            action(go);
            foreach (Transform child in go.transform.children.ToArray()) ForTree(child.gameObject, action);
        }

        /// <summary>
        /// Clones an object tree with its components and their fields; references inside the tree
        /// point at the clones.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = CopyTree(original, map);
            building = wasBuilding;
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            copy.name = original.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent);
            else
            {
                copy.transform.localPosition = original.transform.position;
                copy.transform.localRotation = original.transform.rotation;
            }
            if (IsLive(copy)) Activated(copy, true);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
                if (!(c is Transform)) map[c] = copy.Add(c.GetType());
            foreach (Transform child in original.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsNotSerialized) field.SetValue(to, Remap(field.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            object copy;
            if (value is Object && map.TryGetValue(value, out copy)) return copy;
            if (value is Object[] array)
            {
                Array mapped = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) mapped.SetValue(Remap(array[i], map), i);
                return mapped;
            }
            return value;
        }
    }
}
