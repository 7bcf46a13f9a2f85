// Stand-in for Unity's UnityEngine.GameObject (the engine can't be had here): a named, tagged list of
// components with a Transform first, active flags, component look-up, SendMessage and scene-wide Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;        // set on the root of a registered prefab
        internal bool dontDestroy;  // set on a root by DontDestroyOnLoad
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var t = new Transform();
            t.go = this;
            this.components.Add(t);
            Host.objects.Add(this);
            foreach (Type c in components) AddComponent(c);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                    if (!t.gameObject.active) return false;
                return true;
            }
        }
        // In the scene: alive and not part of a registered prefab.
        internal bool InScene { get { return !destroyed && !transform.root.gameObject.asset; } }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Host.ActivationChanged(this, !was);
        }

        /// <summary>
        /// Any string is compared here, unlike Unity, where CompareTag with a tag that is not
        /// defined in the project throws instead of returning false.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transform)) return transform;
                return Transform.Replace(transform, (Transform)Activator.CreateInstance(type, true));
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            Host.FillSerializedDefaults(c);
            components.Add(c);
            Host.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        // On a destroyed object it throws, as the engine does.
        public Component GetComponent(Type type)
        {
            if (destroyed)
                throw new InvalidOperationException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        // Self, then active children depth first.
        public Component GetComponentInChildren(Type type)
        {
            // Self is searched even when this object is inactive in this stub, unlike Unity, where
            // this form returns a component only from an active GameObject.
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.active) continue;
                c = child.gameObject.GetComponentInChildren(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }
        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            list.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children)
                if (includeInactive || child.gameObject.active) child.gameObject.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                // No activity check is made on the ancestors here, so a component on an inactive
                // parent is returned, unlike Unity's GetComponentInParent without includeInactive,
                // which skips inactive GameObjects.
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = Host.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                Host.Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // Only whole names match in this stub, so a path such as "Parent/Child" never matches,
            // whereas Unity's Find follows such a path down the hierarchy.
            foreach (GameObject go in Host.LiveObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.LiveObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Host.LiveObjects())
                if (go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
