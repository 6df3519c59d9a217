// Stand-in for the engine's objects (UnityEngine is not on these machines): objects, components,
// scripts and the transform hierarchy, run by the frame loop in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.pendingDestroy.Add(obj);
        }

        public static void DestroyObject(Object obj) => Destroy(obj);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in Engine.FindAll<T>()) return found;
            return null;
        }

        /// <summary>A copy of the object with its children and its scripts' public field values;
        /// references inside the copy point at the copy.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only public instance fields are copied, and a List is shared rather than remapped.
            // Unity also copies private serialized fields and remaps references inside lists.
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = source.CopyTree(null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is not Component || pair.Key is Transform) continue;
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(pair.Key);
                    if (value is Object o && copies.TryGetValue(o, out Object mapped)) value = mapped;
                    else if (value is Object[] array)
                    {
                        var newArray = (Object[])array.Clone();
                        for (int i = 0; i < array.Length; i++)
                            if (array[i] != null && copies.TryGetValue(array[i], out Object m)) newArray[i] = m;
                        value = newArray;
                    }
                    field.SetValue(pair.Value, value);
                }
            }
            Engine.Wake(copy);
            return original is Component ? (T)copies[original] : (T)(Object)copy;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { owner = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Wake(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            T c = System.Activator.CreateInstance<T>();
            c.owner = this;
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        /// <summary>Calls the method of that name, if it has one, on each script of the object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script has is skipped silently, while Unity's default SendMessage
            // logs an error when no receiver is found.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour behaviour && !c.destroyed) Engine.Call(behaviour, methodName, value);
        }

        internal GameObject CopyTree(Transform parent, Dictionary<Object, Object> copies)
        {
            // The copy keeps the original's name, unlike Unity, which appends "(Clone)" to an
            // instantiated root.
            var copy = new GameObject(name) { tag = tag, layer = layer, active = active };
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.eulerAngles = transform.eulerAngles;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                var cc = (Component)System.Activator.CreateInstance(c.GetType());
                cc.owner = copy;
                copy.components.Add(cc);
                copies[c] = cc;
            }
            foreach (Transform child in transform.children)
                child.gameObject.CopyTree(copy.transform, copies);
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag => owner.tag;
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();

        /// <summary>Called each frame while the object is active, after the coroutines.</summary>
        internal virtual void Tick() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.stopped = true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeTime;
        internal int resumeFrame;
        internal bool stopped;
    }

    /// <summary>Waits in scaled time: with Time.timeScale 0 it does not end.</summary>
    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Positions add up the parents' positions; scale and rotation are kept but not applied.</summary>
    public sealed class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent => parentTransform;
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.Wake(gameObject);
        }

        /// <summary>
        /// Adds the translation in world space, unlike Unity, whose default moves along the
        /// object's own rotated axes; the two agree only while the rotation is zero.
        /// </summary>
        public void Translate(Vector3 translation) { position += translation; }
    }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
    }
}
