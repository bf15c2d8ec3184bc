// Stand-in for the Unity engine (not the real engine): its object model, GameObject, components and
// Transform, with only what the game's scripts and the host call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Only a GameObject can be cloned here: a component fails the cast, whereas Unity clones
        /// the component's whole GameObject and returns the copy's component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)(Object)Engine.Clone((GameObject)(Object)original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)(Object)Engine.Clone((GameObject)(Object)original, parent); }

        // Takes effect at the end of the frame. Other objects, such as textures, hold nothing here.
        public static void Destroy(Object obj) { if (obj is GameObject gameObject) Engine.destroyQueue.Add(gameObject); }

        /// <summary>
        /// A component fails this cast, whereas Unity keeps the component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { ((GameObject)obj).kept = true; }

        public static T FindObjectOfType<T>() where T : Object { return Engine.Live<T>().Find(found => true); }

        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Live<T>().ToArray(); }
    }

    public class GameObject : Object
    {
        public Transform transform;
        public string tag = "Untagged";
        public int layer;
        internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool kept, prefab;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.Activated(this, !was);
        }

        internal Component Add(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Add(typeof(T));
            if (component is MonoBehaviour behaviour && Engine.IsLive(this)) Engine.Wake(behaviour);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        // Calls the method on every script of this object that has it.
        public void SendMessage(string methodName, object value)
        {
            // A message that no script handles is dropped silently, while Unity's default reports
            // an error when a message has no receiver.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour behaviour) behaviour.Send(methodName, value);
        }

        public static GameObject Find(string name)
        {
            // Only an exact name matches; Unity also accepts a slash-separated path through
            // parents.
            foreach (GameObject go in Engine.Live())
                if (go.name == name) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.Live())
                if (go.tag == tag) return go;
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, live;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Calls a message method of the script, public or private, if it has one.
        internal void Send(string message, object value = null)
        {
            MethodInfo method;
            if (!methods.TryGetValue((GetType(), message), out method))
                methods[(GetType(), message)] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) Engine.Call(this, message, () => { method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }); return true; });
        }

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine) { return Engine.StartRoutine(this, routine); }
        public void StopAllCoroutines() { Engine.routines.RemoveAll(r => r.owner == this); }
        public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        // As in Unity, setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                SetParent(value);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        internal void SetParent(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        // World values leave the parents' scale out: the scenes here only scale what is drawn.
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        /// <summary>
        /// Searches direct children by exact name only, while Unity also accepts a path such as
        /// a/b.
        /// </summary>
        public Transform Find(string name) { return children.Find(child => child.gameObject.name == name); }
        /// <summary>
        /// Leaves scale out, unlike Unity, whose result is also affected by scale.
        /// </summary>
        public Vector3 InverseTransformVector(Vector3 vector) { return Quaternion.Inverse(rotation) * vector; }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}
