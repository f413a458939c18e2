// Stand-in for UnityEngine (Unity 5.x): GameObject, its components, activation, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isAsset;
        internal bool registered;
        internal bool activeSelfRaw = true;
        internal bool dontDestroyOnLoad;
        readonly Transform transformRef;
        string tagValue = "Untagged";

        /// <summary>
        /// Any int is stored here, whereas Unity accepts only layers 0 to 31 and reports an error
        /// for any other value.
        /// </summary>
        public int layer { get; set; }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            isAsset = Engine.assetScope > 0;
            transformRef = new Transform();
            transformRef.gameObjectRef = this;
            components.Add(transformRef);
            if (register)
            {
                Engine.Register(this);
            }
        }

        public Transform transform
        {
            get { return transformRef; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return tagValue; }
            // Any string is accepted here, and null becomes "Untagged", whereas Unity throws a
            // UnityException when the tag is not defined in the tag manager.
            set { tagValue = value ?? "Untagged"; }
        }

        internal bool IsLive
        {
            get { return registered && !destroyed; }
        }

        // ---- activation ----

        public bool activeSelf
        {
            get { return activeSelfRaw; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformRef; t != null; t = t.parentRef)
                {
                    if (!t.gameObjectRef.activeSelfRaw)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            activeSelfRaw = value;
            if (before != activeInHierarchy && IsLive)
            {
                Engine.RefreshHierarchy(this);
            }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(MonoBehaviour))
            {
                Debug.LogError("AddComponent with MonoBehaviour is not allowed. Create a class that derives from MonoBehaviour and add it instead.");
                return null;
            }
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type named by RequireComponent is added here; the second and
                // third types that Unity's attribute can also name are ignored.
                Type t = req.m_Type0;
                if (t != null && !t.IsAbstract && GetComponent(t) == null)
                {
                    AddComponent(t);
                }
            }
            Component c = AttachComponent(componentType);
            if (IsLive)
            {
                Engine.Refresh(c);
            }
            return c;
        }

        internal Component AttachComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectRef = this;
            components.Add(c);
            if (registered)
            {
                Engine.components.Add(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> list = Collect(type, true, includeInactive, true);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Cast<T>(Collect(typeof(T), true, false, false));
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Cast<T>(Collect(typeof(T), true, includeInactive, false));
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transformRef; t != null; t = t.parentRef)
            {
                if (t.gameObjectRef.activeInHierarchy)
                {
                    Component c = t.gameObjectRef.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        internal List<Component> Collect(Type type, bool children, bool includeInactive, bool firstOnly)
        {
            List<Component> list = new List<Component>();
            CollectInto(type, children, includeInactive, firstOnly, list);
            return list;
        }

        void CollectInto(Type type, bool children, bool includeInactive, bool firstOnly, List<Component> list)
        {
            if (children && !includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    list.Add(c);
                    if (firstOnly)
                    {
                        return;
                    }
                }
            }
            if (children)
            {
                foreach (Transform child in transformRef.children.ToArray())
                {
                    child.gameObjectRef.CollectInto(type, true, includeInactive, firstOnly, list);
                    if (firstOnly && list.Count > 0)
                    {
                        return;
                    }
                }
            }
        }

        static T[] Cast<T>(List<Component> list)
        {
            T[] result = new T[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                result[i] = (T)(object)list[i];
            }
            return result;
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Deliver(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = BroadcastInto(methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        bool BroadcastInto(string methodName, object parameter)
        {
            bool received = Deliver(methodName, parameter);
            foreach (Transform child in transformRef.children.ToArray())
            {
                received |= child.gameObjectRef.BroadcastInto(methodName, parameter);
            }
            return received;
        }

        // Calls the method on every component of this object (not when inactive); true if one had it.
        internal bool Deliver(string methodName, object value)
        {
            if (destroyed || !activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed)
                {
                    received |= MessageCache.Invoke(c, methodName, value);
                }
            }
            return received;
        }

        // ---- find ----

        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            if (name.Contains("/"))
            {
                bool rootOnly = name.StartsWith("/");
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject go in Engine.objects.ToArray())
                {
                    if (go.destroyed || go.name != first || (rootOnly && go.transformRef.parentRef != null))
                    {
                        continue;
                    }
                    Transform found = rest == null ? go.transformRef : go.transformRef.Find(rest);
                    if (found != null && found.gameObjectRef.activeInHierarchy)
                    {
                        return found.gameObjectRef;
                    }
                }
                return null;
            }
            foreach (GameObject go in Engine.objects)
            {
                if (!go.destroyed && go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined simply finds nothing and gives null in this stub, whereas
            // Unity throws a UnityException for an undefined tag.
            foreach (GameObject go in Engine.objects)
            {
                if (!go.destroyed && go.tagValue == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array in this stub, whereas Unity throws a
            // UnityException for it.
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.destroyed && go.tagValue == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }
    }
}
