// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
// A destroyed object compares equal to null and reads false, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || IsNull(a) && IsNull(b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Only prefabs loaded from Resources are instantiated by the game; a clone is named
        /// "&lt;name&gt;(Clone)" and gets its field values before Awake.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject g && g.prefab.HasValue)
            {
                return (T)(Object)Prefab.Instantiate(g.prefab.Value);
            }
            // Unity clones any live object or component; here every other case, even a live
            // object, throws with Unity's message for a null original.
            throw new ArgumentException("The Object you want to instantiate is null.");
        }

        /// <summary>
        /// Takes effect at the end of the frame, or t seconds later.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                Engine.destroys.Add((obj, Time.time + t));
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            t.gameObject.keep = true;
        }
    }

    public enum PrimitiveType
    {
        Cube
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keep;
        internal System.Text.Json.JsonElement? prefab;
        public string tag = "Untagged";

        public Transform transform { get; }

        public GameObject gameObject => this;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating sends OnDisable through the subtree; activating wakes what never woke.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (was && !activeInHierarchy)
            {
                Engine.Disable(this);
            }
            else if (!was && activeInHierarchy)
            {
                Engine.Wake(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            Component c = Add(typeof(T));
            Engine.Wake(this);
            return (T)c;
        }

        internal Component Add(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Any string matches here, while Unity throws for a tag not defined in its tag
            // manager.
            return Engine.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Unity's primitive also carries a MeshFilter; here only a MeshRenderer and a
            // BoxCollider are added.
            GameObject g = new GameObject(type.ToString());
            g.AddComponent<MeshRenderer>();
            g.AddComponent<BoxCollider>();
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it sends no OnEnable or OnDisable, which Unity sends when
        /// its enabled property changes.
        /// </summary>
        public bool enabled = true;
    }

    public class Coroutine
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Calls the method of that name after the delay, found by name as the engine does.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }

        /// <summary>
        /// Runs to the first yield at once, then steps once a frame.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.coroutines.Add((this, routine));
            }
            return new Coroutine();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAs : Attribute
    {
        /// <summary>
        /// The old name is dropped here; Unity keeps it in the attribute's oldName property.
        /// </summary>
        public FormerlySerializedAs(string oldName)
        {
        }
    }
}
