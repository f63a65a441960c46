// Stand-in for Unity: objects, components and messages, as far as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object counts as null.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return a && b ? ReferenceEquals(a, b) : !a && !b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) {
            if (obj) Engine.doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target) {
            ((GameObject)target).kept = true;
        }

        // Copies a GameObject with its components' field values; the copy is placed and awoken.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.transform.position = position;
            foreach (Component component in source.components) {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.Copied();
                copy.components.Add(clone);
            }
            Engine.WakeTree(copy);
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        // Active objects only; components enabled or not.
        public static T[] FindObjectsOfType<T>() where T : Object {
            List<T> found = new List<T>();
            foreach (GameObject obj in Engine.objects.ToArray()) {
                if (!obj.activeInHierarchy) continue;
                if (obj is T self) found.Add(self);
                foreach (Component component in obj.components)
                    if (component is T t) found.Add(t);
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public int layer;
        public bool isStatic;
        internal bool activeSelf = true;
        public Transform transform { get; }

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            activeSelf = value;
            if (value) Engine.WakeTree(this);
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        // Adds the types that [RequireComponent] names first.
        internal Component AddComponent(Type type) {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(require.type.IsInstanceOfType))
                    AddComponent(require.type);
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>() {
            return Tree().SelectMany(obj => obj.components.OfType<T>()).FirstOrDefault();
        }

        // This object and its active descendants.
        internal IEnumerable<GameObject> Tree() {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (GameObject obj in child.gameObject.Tree())
                        yield return obj;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            Engine.Require(Engine.Send(this, methodName, Engine.Args(value)), methodName, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options) {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            bool received = false;
            foreach (GameObject obj in Tree().ToArray())
                received |= Engine.Send(obj, methodName, Engine.Args(value));
            Engine.Require(received, methodName, options);
        }

        public static GameObject Find(string name) {
            return Engine.objects.FirstOrDefault(obj => obj.activeInHierarchy && obj.name == name);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
            gameObject.SendMessage(methodName, value, options);
        }

        // A copy made by Instantiate gets its own collections here.
        internal virtual void Copied() { }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) {
            return Engine.StartCoroutine(this, routine);
        }
    }

    // World positions only; the parent link is the hierarchy.
    public sealed class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 eulerAngles;
        internal Transform parent;

        public void SetParent(Transform parent) {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        public Transform FindChild(string name) {
            return children.FirstOrDefault(child => child.name == name);
        }

        // In the object's own space, turned by its z angle.
        public void Translate(Vector3 translation) {
            double angle = eulerAngles.z * Math.PI / 180, cos = Math.Cos(angle), sin = Math.Sin(angle);
            position += new Vector3((float)(translation.x * cos - translation.y * sin),
                    (float)(translation.x * sin + translation.y * cos), translation.z);
        }

        public void Translate(float x, float y, float z) {
            Translate(new Vector3(x, y, z));
        }

        public void Rotate(Vector3 axis, float angle) {
            eulerAngles += axis * angle;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        internal readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class SerializeField : Attribute { }

    public sealed class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) { }
    }

    public sealed class RangeAttribute : Attribute {
        public RangeAttribute(float min, float max) { }
    }
}
