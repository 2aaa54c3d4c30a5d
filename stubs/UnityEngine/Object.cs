// Stand-in for the Unity engine (UnityEngine): objects, GameObjects, components, transforms and
// MonoBehaviour messages, run headless by PlayerLoop. Written from what src/ calls; not Unity's code.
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
        internal bool destroyed, pendingDestroy;

        /// <summary>
        /// Returns a shallow member-wise copy, or a type's own Copy, while Unity clones a
        /// GameObject with its children and components and names the copy with "(Clone)" appended.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)original.Copy();
        }

        protected internal virtual Object Copy()
        {
            return (Object)MemberwiseClone();
        }

        // Takes effect at the end of the frame, as in the engine.
        public static void Destroy(Object obj)
        {
            if (obj != null) {
                obj.pendingDestroy = true;
                PlayerLoop.toDestroy.Add(obj);
            }
        }

        // The engine's null rule: a destroyed object equals null and tests false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object obj) { return obj != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string can be set here, while Unity throws when a tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.gameObject = this;
            this.components.Add(t);
            PlayerLoop.gameObjects.Add(this);
            foreach (Type type in components) {
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == active) return;
            List<Component> before = InHierarchy().Where(c => c.gameObject.activeInHierarchy).ToList();
            active = value;
            if (value) {
                foreach (Component c in InHierarchy()) {
                    if (c.gameObject.activeInHierarchy) c.Activate();
                }
            }
            else {
                foreach (Component c in before) c.Deactivate();
            }
        }

        IEnumerable<Component> InHierarchy()
        {
            return transform.Descendants().SelectMany(t => t.gameObject.components).ToList();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            PlayerLoop.components.Add(c);
            if (activeInHierarchy) c.Activate();
            return c;
        }

        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }

        // Calls the method of that name, public or not, on each component.
        public void SendMessage(string methodName, object value = null)
        {
            // A component without the method is skipped silently, while Unity by default logs an
            // error when no receiver is found.
            foreach (Component c in components.ToList()) {
                c.Message(methodName, value == null ? new object[0] : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        internal bool awoken, started;

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            // Inactive descendants are searched here too, while Unity's GetComponentInChildren
            // returns a component only from an active GameObject by default.
            foreach (Transform t in transform.Descendants()) {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal virtual bool isEnabled { get { return true; } }

        internal void Activate()
        {
            if (!awoken) {
                awoken = true;
                Message("Awake");
                if (!gameObject.activeInHierarchy) return;
            }
            if (isEnabled) Message("OnEnable");
        }

        internal void Deactivate()
        {
            if (awoken && isEnabled) Message("OnDisable");
            PlayerLoop.coroutines.RemoveAll(r => r.owner == this);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Finds a message by name, private ones included, and logs what it throws.
        internal object Message(string methodName, params object[] args)
        {
            var key = (GetType(), methodName);
            if (!methods.TryGetValue(key, out MethodInfo m)) {
                for (Type t = GetType(); t != null && m == null; t = t.BaseType) {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
                }
                methods[key] = m;
            }
            if (m == null) return null;
            try {
                return m.Invoke(this, args);
            }
            catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Adds the parent's position only, while Unity also applies the parents' rotation and
            // scale, so results differ under a scaled or rotated parent.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Keeps the world position, as SetParent does by default.
        public Transform parent
        {
            get { return parentTransform; }
            set {
                Vector3 world = position;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        internal IEnumerable<Transform> Descendants()
        {
            yield return this;
            foreach (Transform child in children.ToList()) {
                foreach (Transform t in child.Descendants()) yield return t;
            }
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        bool isOn = true;
        internal override bool isEnabled { get { return isOn; } }

        public bool enabled
        {
            get { return isOn; }
            set {
                if (value == isOn) return;
                isOn = value;
                if (awoken && gameObject.activeInHierarchy) Message(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal int startFrame;
        internal double resumeAt;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            object routine = value == null ? Message(methodName) : Message(methodName, value);
            return Run(routine as IEnumerator, methodName);
        }

        Coroutine Run(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            // As the engine does for any call on a destroyed object.
            if (destroyed) throw new NullReferenceException("The " + GetType().Name + " has been destroyed.");
            if (!gameObject.activeInHierarchy) {
                Debug.Log("Coroutine couldn't be started because " + name + " is inactive.");
                return null;
            }
            Coroutine c = new Coroutine { owner = this, routine = routine, methodName = methodName, startFrame = PlayerLoop.frameCount };
            PlayerLoop.coroutines.Add(c);
            PlayerLoop.Resume(c);
            return c;
        }

        public void StopCoroutine(string methodName) { PlayerLoop.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName); }
        public void StopCoroutine(Coroutine routine) { PlayerLoop.coroutines.Remove(routine); }
        public void StopAllCoroutines() { PlayerLoop.coroutines.RemoveAll(c => c.owner == this); }
    }

    /// <summary>
    /// Does nothing here because fields are set directly, while Unity uses it to serialize private
    /// fields and show them in the Inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// Ignored here, while Unity adds the named component when a component with this attribute is
    /// added to an object that lacks it.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
}
