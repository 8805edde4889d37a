// Stand-in for the Unity engine, not Unity itself: objects, components and scripts, only as far as
// the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Gone => destroyed;

        /// <summary>Clones a GameObject with all its components and their field values.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here. Unity's Instantiate also accepts a component
            // and returns its copy, but this cast throws for anything else.
            GameObject copy = ((GameObject)original).Clone();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>Takes the object out at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.destroying.Add(obj);

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.Gone ? b is null || b.Gone : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        private GameObject() { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            foreach (Type type in components)
                AddComponent(type);
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        private Component AddComponent(Type type)
        {
            // No Awake or OnEnable runs here, whereas Unity calls them on a new script during
            // AddComponent.
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Calls the named method, private or not, on each of the object's scripts.</summary>
        public void SendMessage(string methodName) => Send(methodName, null);

        internal void Send(string methodName, object value)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                script.Call(methodName, value);
        }

        /// <summary>
        /// Only sets the flag. Unity's SetActive also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        internal GameObject Clone()
        {
            var copy = new GameObject { name = name + "(Clone)", tag = tag, activeSelf = activeSelf };
            foreach (Component component in components)
                copy.components.Add(component.CopyTo(copy));
            Engine.objects.Add(copy);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Rigidbody2D rigidbody2D => gameObject.rigidbody2D;
        public Collider2D collider2D => GetComponent<Collider2D>();

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal override bool Gone => destroyed || gameObject.Gone;

        internal virtual Component CopyTo(GameObject owner)
        {
            // A shallow copy: fields that point at the original's own components or objects keep
            // pointing there, whereas Unity's Instantiate redirects them to the copy's.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public void Translate(Vector3 translation) => position += translation;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Runs the named IEnumerator method up to its first yield at once.</summary>
        public void StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public void StartCoroutine(string methodName, object value)
        {
            if (Call(methodName, value) is IEnumerator routine)
                Engine.Resume(this, routine);
        }

        internal object Call(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] arguments = method?.GetParameters().Length > 0 ? new[] { value } : null;
            return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CopyTo(owner);
            copy.started = false;
            return copy;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
