// Stand-in for the Unity engine (not Unity's code): objects, game objects, components and transforms,
// with only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool IsDestroyed { get { return destroyed; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.IsDestroyed; }

        // Unity's test: a destroyed object compares equal to null and is false.
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && IsDestroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        // Clones the object with its children and components and returns the clone's matching part.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            GameObject clone = source.Clone(null);
            clone.name = source.name + "(Clone)";
            // The rotation argument is ignored, unlike Unity, which gives the clone that rotation.
            clone.transform.position = position;
            Host.AwakeAll(clone);
            if (original is GameObject) return (T)(Object)clone;
            return (T)(Object)clone.GetComponent(original.GetType());
        }

        public static void Destroy(Object obj)
        {
            // Destruction here is immediate and sends no OnDestroy, unlike Unity, which calls
            // OnDestroy and removes the object only after the current frame's Update loop, so
            // later code in the same frame sees it gone here but present in Unity.
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component comp) { comp.destroyed = true; comp.gameObject.components.Remove(comp); }
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            go.dontDestroyOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene) Host.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, and a behaviour first made
        /// active here gets Awake from Host.Frame just before its Start, not at once as in Unity.
        /// </summary>
        public void SetActive(bool value) { active = value; }
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component, new()
        {
            if (typeof(Transform).IsAssignableFrom(typeof(T)))
            {
                // A RectTransform takes the place of the plain transform, keeping parent and children.
                T rect = new T();
                ((Transform)(Component)rect).TakeOver(transform);
                components[components.IndexOf(transform)] = rect;
                transform = (Transform)(Component)rect;
                return rect;
            }
            T comp = new T();
            comp.gameObject = this;
            components.Add(comp);
            if (!Host.building && activeInHierarchy) Host.Awake(comp);
            return comp;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        // Active objects only, as Unity's Find.
        public static GameObject Find(string name)
        {
            return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(name, true);
            clone.tag = tag;
            clone.active = active;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            clone.transform.eulerAngles = transform.eulerAngles;
            if (transform is RectTransform r) clone.AddComponent<RectTransform>().sizeDelta = r.sizeDelta;
            if (parent != null) clone.transform.SetParent(parent);
            foreach (Component comp in components)
            {
                if (comp is Transform) continue;
                clone.components.Add(comp.CloneFor(clone));
            }
            foreach (Transform child in transform.children.ToList()) child.gameObject.Clone(clone.transform);
            return clone;
        }

        internal void DestroyTree()
        {
            destroyed = true;
            Host.objects.Remove(this);
            foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyTree();
            if (transform.parent != null) transform.parent.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;

        internal override bool IsDestroyed { get { return destroyed || gameObject.destroyed; } }

        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal Component CloneFor(GameObject owner)
        {
            // A shallow copy: fields that refer to objects or components inside the copied
            // hierarchy still refer to the originals, whereas Unity's Instantiate points them at
            // the copies.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Transform parent { get { return parentTransform; } }

        // The stand-in keeps the local position when the parent changes.
        public void SetParent(Transform newParent)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
        }

        internal void TakeOver(Transform old)
        {
            gameObject = old.gameObject;
            localPosition = old.localPosition;
            localScale = old.localScale;
            eulerAngles = old.eulerAngles;
            SetParent(old.parentTransform);
            old.SetParent(null);
            foreach (Transform child in old.children.ToList()) child.SetParent(this);
        }

        // World position: the parent's plus the local one.
        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike Unity, which applies the parent's full
            // transform.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string childName) { return children.FirstOrDefault(c => c.gameObject.name == childName); }

        public void Rotate(float x, float y, float z) { eulerAngles = eulerAngles + new Vector3(x, y, z); }
        public void Translate(Vector3 translation) { position = position + translation; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
