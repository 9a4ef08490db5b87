// Stand-in for the Unity engine (objects, game objects, components, behaviours, Instantiate), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of every engine object. A destroyed object compares equal to null (Unity's fake null).</summary>
    public class Object
    {
        private static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        private string objectName = "";

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        public int GetInstanceID() { return id; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Marks the object destroyed at the end of the frame, or after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            Engine.destroyQueue.Add(new KeyValuePair<float, Object>(t > 0f ? Time.time + t : float.MinValue, obj));
        }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            // Any object, even a child, moves its whole root into the kept scene here; Unity only
            // supports this for root game objects (or components on them) and logs a warning for
            // others.
            GameObject root = go.transform.root.gameObject;
            if (!root.asset) root.scene = Engine.keptScene;
        }

        /// <summary>The first object of type T on an active game object of the loaded scenes.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object o in Engine.FindLive(typeof(T))) return (T)o;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null, false, Vector3.zero, Quaternion.identity, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Engine.Clone(original, parent, false, Vector3.zero, Quaternion.identity, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, null, true, position, rotation, true);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent, true, position, rotation, true);
        }

        public static Object Instantiate(Object original) { return Instantiate<Object>(original); }

        internal Object RawClone() { return (Object)MemberwiseClone(); }

        /// <summary>Puts back the engine state of a fresh clone (no lifecycle has run on it yet).</summary>
        internal virtual void ResetClone() { id = ++nextId; destroyed = false; }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;      // on a root: a prefab asset, never in a scene
        internal int scene;       // on a root: handle of the scene that holds it
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            scene = Engine.activeScene.handle;
            Engine.gameObjects.Add(this);
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            this.components.Add(rect ? new RectTransform() : new Transform());
            this.components[0].go = this;
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    if (!t.go.active) return false;
                }
                return true;
            }
        }

        internal bool IsAsset { get { return transform.root.gameObject.asset; } }
        internal bool Live { get { return !destroyed && !IsAsset && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Sync(this);
        }

        /// <summary>
        /// An undefined tag simply compares false here; Unity also logs an error for a tag that is
        /// not defined.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform)) transform.BecomeRect();
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
                if (Live) mb.SyncState(true);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) { if (c is T t) return t; }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) { if (type.IsInstanceOfType(c)) return c; }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) { if (c is T t) list.Add(t); }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject g in Engine.Tree(this))
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                T t = g.GetComponent<T>();
                if (t != null) return t;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            foreach (GameObject g in Engine.Tree(this))
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (Component c in g.components) { if (c is T t) list.Add(t); }
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform p = transform; p != null; p = p.parentT)
            {
                if (!p.go.activeInHierarchy) continue;
                T t = p.go.GetComponent<T>();
                if (t != null) return t;
            }
            return default(T);
        }

        /// <summary>The first active scene object with this tag, or null.</summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // No tag list is checked in this stub, so a tag that is not defined gives null, unlike
            // Unity, which throws a UnityException for it.
            foreach (GameObject g in Engine.gameObjects)
            {
                if (g.tag == tag && g.Live) return g;
            }
            return null;
        }

        internal override void ResetClone()
        {
            base.ResetClone();
            asset = false;
            Engine.gameObjects.Add(this);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public bool CompareTag(string tag) { return go.tag == tag; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }

        public Component GetComponentInChildren(Type type)
        {
            foreach (GameObject g in Engine.Tree(go))
            {
                if (!g.activeInHierarchy) continue;
                Component c = g.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && !IsNull(go) && !go.IsAsset) mb.SyncState(go.activeInHierarchy);
            }
        }
    }

    /// <summary>
    /// A script. Awake runs when its object is first active in the hierarchy, OnEnable/OnDisable when
    /// it becomes active-and-enabled or stops being so, Start before its first Update.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enabledState;
        internal bool started;

        internal void SyncState(bool goActive)
        {
            if (destroyed) return;
            if (goActive && !awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
                if (destroyed || !go.activeInHierarchy) return;
            }
            bool want = goActive && enabled && awoken;
            if (want != enabledState)
            {
                enabledState = want;
                Engine.Send(this, want ? "OnEnable" : "OnDisable");
            }
            if (!goActive) Engine.StopCoroutines(this, null);
        }

        internal override void ResetClone()
        {
            base.ResetClone();
            awoken = enabledState = started = false;
            Engine.behaviours.Add(this);
        }

        /// <summary>Runs the routine to its first yield now; it then goes on each frame. Null if the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, value == null ? null : new object[] { value });
            return Engine.StartRoutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.root == routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.methodName == methodName); }
    }

    /// <summary>A data asset. Resources.Load fills one from a JSON file whose "m_Script" names its type.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// These inspector attributes drop their arguments. Unity's HeaderAttribute, RangeAttribute,
    /// SpaceAttribute, TooltipAttribute and TextAreaAttribute keep them in public readonly fields
    /// (header, min and max, height, tooltip, minLines and maxLines), which this stub does not
    /// have.
    /// </summary>
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
}
