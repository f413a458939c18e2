// Stand-in for UnityEngine (Unity 5.x): Object, its null semantics, Instantiate, Destroy and Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;

        internal bool destroyed;
        readonly int instanceId = nextId++;
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && ReferenceEquals(o, null))
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, false, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, null, false, position, rotation);
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindObjects(type, true))
            {
                return o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T), false))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return new List<Object>(Engine.FindObjects(type, false)).ToArray();
        }
    }

    // Instantiate: clones a GameObject hierarchy with its components and points references inside
    // the clone at the clone.
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject;
            Component sourceComp = original as Component;
            if (sourceComp != null)
            {
                sourceGo = sourceComp.gameObject;
            }
            if (sourceGo == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> newObjects = new List<GameObject>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneObject(sourceGo, map, newObjects, pairs);
            root.name = sourceGo.name + "(Clone)";

            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }

            Transform rt = root.transform;
            Transform st = sourceGo.transform;
            if (parent != null)
            {
                rt.SetParentRaw(parent);
                if (worldSpace)
                {
                    rt.position = position ?? st.position;
                    rt.rotation = rotation ?? st.rotation;
                }
            }
            else
            {
                rt.localPosition = position ?? st.position;
                rt.localRotation = rotation ?? st.rotation;
            }

            Engine.Activate(newObjects);
            if (sourceComp != null)
            {
                return (Object)map[sourceComp];
            }
            return root;
        }

        static GameObject CloneObject(GameObject src, Dictionary<object, object> map, List<GameObject> newObjects, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, false);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfRaw = src.activeSelf;
            map[src] = go;
            newObjects.Add(go);
            Transform t = go.transform;
            map[src.transform] = t;
            t.localPositionRaw = src.transform.localPosition;
            t.localRotationRaw = src.transform.localRotation;
            t.localScaleRaw = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component nc = go.AttachComponent(c.GetType());
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cgo = CloneObject(child.gameObject, map, newObjects, pairs);
                cgo.transform.SetParentRaw(t);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type type = src.GetType(); type != null && !IsEngineBase(type); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A script's copy gets only what Unity serializes (public fields not [NonSerialized], and
                    // [SerializeField] ones), and never a dictionary: it keeps what its own constructor made.
                    if (!(f.GetValue(src) is IDictionary) && (!(src is MonoBehaviour) || (f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField)))))
                    {
                        f.SetValue(dst, CloneValue(f.GetValue(src), map));
                    }
                }
            }
            Behaviour sb = src as Behaviour;
            if (sb != null)
            {
                ((Behaviour)dst).enabledRaw = sb.enabledRaw;
            }
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            object mapped;
            if (map.TryGetValue(v, out mapped))
            {
                return mapped;
            }
            if (v is Object)
            {
                return v;
            }
            Type t = v.GetType();
            if (t.IsArray)
            {
                Array a = (Array)v;
                // A multidimensional array is handed over as the same instance, so the original
                // and the clone share it; Unity does not serialize such arrays, so a script's
                // clone in Unity keeps whatever its own field initializer made.
                if (a.Rank != 1)
                {
                    return v;
                }
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CloneValue(a.GetValue(i), map), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (object item in (IList)v)
                {
                    list.Add(CloneValue(item, map));
                }
                return list;
            }
            if (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && IsGameType(t))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                // Recording the copy in the map makes two fields that point at one object point at
                // one copy; Unity 5.x serializes such objects inline, so each field there gets a
                // separate copy.
                map[v] = copy;
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(copy, CloneValue(f.GetValue(v), map));
                    }
                }
                return copy;
            }
            // Any other reference, such as an instance of a class not marked serializable, a
            // delegate or a collection from a system assembly, is shared with the original; Unity
            // does not serialize these, so a script's clone in Unity keeps what its constructor or
            // initializer set.
            return v;
        }

        static bool IsGameType(Type t)
        {
            string asm = t.Assembly.GetName().Name;
            return t.Assembly != typeof(object).Assembly && !asm.StartsWith("System") && !asm.StartsWith("Microsoft") && !asm.StartsWith("Newtonsoft");
        }
    }
}
