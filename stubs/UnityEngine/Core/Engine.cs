// Stand-in for UnityEngine (Unity 5.x): the player loop, message dispatch, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static int assetScope;
        internal static bool inFrame;
        internal static bool quitRequested;
        internal static bool hasQuit;

        static List<Component> deferred;
        static readonly List<Component> pendingStart = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();

        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static int loadedLevel = -1;
        internal static string loadedLevelName = "";
        static int pendingLoad = -1;
        static readonly List<AsyncOperation> pendingLoadOps = new List<AsyncOperation>();
        static readonly List<Action> nextFrame = new List<Action>();

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            if (go.isAsset || go.registered)
            {
                return;
            }
            go.registered = true;
            objects.Add(go);
        }

        // Registers freshly cloned objects and wakes their components.
        internal static void Activate(List<GameObject> gos)
        {
            foreach (GameObject go in gos)
            {
                if (go.isAsset)
                {
                    continue;
                }
                Register(go);
                components.AddRange(go.components);
            }
            foreach (GameObject go in gos)
            {
                if (go.IsLive)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        Refresh(c);
                    }
                }
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool firstOnly)
        {
            if (type == typeof(GameObject))
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.destroyed && go.activeInHierarchy)
                    {
                        yield return go;
                    }
                }
                yield break;
            }
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObjectRef.activeInHierarchy)
                {
                    yield return c;
                }
            }
        }

        // ---- activation ----

        // Brings the component's Awake/OnEnable/OnDisable state in line with its object and flag.
        internal static void Refresh(Component c)
        {
            GameObject go = c.gameObjectRef;
            if (c.destroyed || go == null || !go.IsLive)
            {
                return;
            }
            if (deferred != null)
            {
                if (!deferred.Contains(c))
                {
                    deferred.Add(c);
                }
                return;
            }
            if (!c.awoken && go.activeInHierarchy)
            {
                c.awoken = true;
                MessageCache.Invoke(c, "Awake");
                if (c.destroyed || go.destroyed)
                {
                    return;
                }
            }
            Behaviour b = c as Behaviour;
            bool want = c.awoken && go.activeInHierarchy && (b == null || b.enabledRaw);
            if (want && !c.enabledDelivered)
            {
                c.enabledDelivered = true;
                if (!c.started)
                {
                    pendingStart.Add(c);
                }
                MessageCache.Invoke(c, "OnEnable");
            }
            else if (!want && c.enabledDelivered)
            {
                c.enabledDelivered = false;
                MessageCache.Invoke(c, "OnDisable");
            }
        }

        internal static void RefreshHierarchy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Refresh(c);
            }
            if (!go.activeInHierarchy)
            {
                foreach (Component c in go.components)
                {
                    Coroutines.StopOwner(c);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                RefreshHierarchy(child.gameObjectRef);
            }
        }

        // Objects created while a scene setup runs wake up together once it is done.
        static void RunDeferred(Action setup)
        {
            deferred = new List<Component>();
            try
            {
                setup();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            List<Component> list = deferred;
            deferred = null;
            foreach (Component c in list)
            {
                Refresh(c);
            }
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                Component[] list = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (Component c in list)
                {
                    if (c.destroyed || c.started || !c.enabledDelivered)
                    {
                        continue;
                    }
                    c.started = true;
                    MessageCache.Invoke(c, "Start");
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (Component c in components.ToArray())
            {
                if (c.started && c.enabledDelivered && !c.destroyed)
                {
                    MessageCache.Invoke(c, message);
                }
            }
        }

        internal static void SendToAll(string message, object value)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.IsLive)
                {
                    go.Deliver(message, value);
                }
            }
        }

        // ---- the frame ----

        internal static void Step()
        {
            if (hasQuit)
            {
                return;
            }
            inFrame = true;
            if (pendingLoad >= 0)
            {
                DoPendingLoad();
            }
            Input.BeginFrame();
            Time.Advance();
            Action[] answers = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action answer in answers)
            {
                answer();
            }
            RunStarts();
            // Every frame is exactly 1/60 s, so the default 0.02 s step runs FixedUpdate zero or
            // one time per frame, five times in every six frames.
            while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-7)
            {
                Time.fixedTimeD += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                CallAll("FixedUpdate");
                try
                {
                    Physics.Simulate(Time.fixedDeltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                Coroutines.fixedSteps++;
                Coroutines.ResumeFixed();
                Time.inFixedStep = false;
            }
            RunStarts();
            CallAll("Update");
            Coroutines.ResumeFrame();
            CallAll("LateUpdate");
            // Called once per frame here, whereas Unity calls OnGUI at least twice per frame, for
            // layout and repaint, and again for input events.
            CallAll("OnGUI");
            Coroutines.ResumeEndOfFrame();
            // Destroys take effect only after end-of-frame coroutines have run, whereas Unity
            // carries them out before rendering, so those coroutines would no longer see the
            // objects.
            ProcessDestroys();
            if (pendingLoad >= 0)
            {
                DoPendingLoad();
            }
            inFrame = false;
            if (quitRequested)
            {
                DoQuit();
            }
        }

        // Work that completes at the start of the next frame, as a server's answer arrives (Parse tasks).
        internal static void AtNextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, t > 0f ? Time.timeD + t : double.MinValue));
        }

        static void ProcessDestroys()
        {
            KeyValuePair<Object, double>[] list = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (KeyValuePair<Object, double> entry in list)
            {
                if (entry.Value <= Time.timeD + 1e-6)
                {
                    DestroyNow(entry.Key);
                }
                else
                {
                    pendingDestroy.Add(entry);
                }
            }
            objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                List<GameObject> all = new List<GameObject>();
                Collect(go, all);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c.enabledDelivered)
                        {
                            c.enabledDelivered = false;
                            MessageCache.Invoke(c, "OnDisable");
                        }
                    }
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c.awoken && !c.destroyed)
                        {
                            MessageCache.Invoke(c, "OnDestroy");
                        }
                    }
                }
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components)
                    {
                        c.destroyed = true;
                        Coroutines.StopOwner(c);
                    }
                }
                go.transform.SetParentRaw(null);
            }
            else if (comp != null)
            {
                if (comp is Transform)
                {
                    // Destroying a Transform is ignored silently here, whereas Unity logs an
                    // error.
                    return;
                }
                if (comp.enabledDelivered)
                {
                    comp.enabledDelivered = false;
                    MessageCache.Invoke(comp, "OnDisable");
                }
                if (comp.awoken)
                {
                    MessageCache.Invoke(comp, "OnDestroy");
                }
                comp.destroyed = true;
                Coroutines.StopOwner(comp);
                if (comp.gameObjectRef != null)
                {
                    comp.gameObjectRef.components.Remove(comp);
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children.ToArray())
            {
                Collect(child.gameObjectRef, all);
            }
        }

        // ---- scenes ----

        internal static int SceneIndex(string name)
        {
            for (int i = 0; i < scenes.Count; i++)
            {
                if (scenes[i].Key == name)
                {
                    return i;
                }
            }
            return -1;
        }

        internal static bool RequestLoad(int index, AsyncOperation op)
        {
            if (index < 0 || index >= scenes.Count)
            {
                return false;
            }
            pendingLoad = index;
            if (op != null)
            {
                pendingLoadOps.Add(op);
            }
            return true;
        }

        static void DoPendingLoad()
        {
            int index = pendingLoad;
            pendingLoad = -1;
            AsyncOperation[] ops = pendingLoadOps.ToArray();
            pendingLoadOps.Clear();
            LoadNow(index);
            foreach (AsyncOperation op in ops)
            {
                op.Complete();
            }
        }

        internal static void LoadNow(int index)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentRef == null && !go.dontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
            objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
            loadedLevel = index;
            loadedLevelName = scenes[index].Key;
            RunDeferred(scenes[index].Value);
            SendToAll("OnLevelWasLoaded", index);
        }

        // ---- quit ----

        internal static void DoQuit()
        {
            if (hasQuit)
            {
                return;
            }
            SendToAll("OnApplicationPause", true);
            SendToAll("OnApplicationQuit", null);
            // Unity then destroys every object, calling OnDisable and OnDestroy, but this stub
            // only sets the flag that makes later Step calls return at once.
            hasQuit = true;
        }

        // ---- assets ----

        internal static GameObject BuildAsset(Func<GameObject> build)
        {
            assetScope++;
            try
            {
                return build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
            finally
            {
                assetScope--;
            }
        }
    }

    // Finds message methods (Awake, Update, SendMessage names...) by reflection, public or not,
    // most-derived first, cached per type.
    internal static class MessageCache
    {
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> cache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();
        static readonly MethodInfo[] none = new MethodInfo[0];

        static MethodInfo[] Find(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            MethodInfo[] found;
            if (cache.TryGetValue(key, out found))
            {
                return found;
            }
            found = none;
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                List<MethodInfo> list = new List<MethodInfo>();
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && !m.IsAbstract && m.GetParameters().Length <= 1)
                    {
                        list.Add(m);
                    }
                }
                if (list.Count > 0)
                {
                    found = list.ToArray();
                    break;
                }
            }
            cache[key] = found;
            return found;
        }

        static MethodInfo Pick(MethodInfo[] methods, object value)
        {
            MethodInfo zero = null;
            MethodInfo one = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    zero = zero ?? m;
                }
                else if (value == null || ps[0].ParameterType.IsInstanceOfType(value))
                {
                    one = one ?? m;
                }
            }
            return value != null ? (one ?? zero) : (zero ?? one);
        }

        // Calls the method and returns what it returned; null when it is missing.
        internal static object Call(object target, string name, object value)
        {
            MethodInfo[] methods = Find(target.GetType(), name);
            if (methods.Length == 0)
            {
                return null;
            }
            MethodInfo m = Pick(methods, value);
            if (m == null)
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": the argument does not match.");
                return null;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args[0] = value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null);
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": " + e.Message);
            }
            return null;
        }

        internal static bool Invoke(object target, string name)
        {
            return Invoke(target, name, null);
        }

        // Calls the method if the target has it (a returned IEnumerator runs as a coroutine).
        internal static bool Invoke(object target, string name, object value)
        {
            if (Find(target.GetType(), name).Length == 0)
            {
                return false;
            }
            // Any message that returns IEnumerator runs as a coroutine here, Update included,
            // whereas Unity accepts a coroutine for Start but reports an error for Update.
            IEnumerator routine = Call(target, name, value) as IEnumerator;
            MonoBehaviour mb = target as MonoBehaviour;
            if (routine != null && mb != null && !mb.destroyed && mb.gameObjectRef.activeInHierarchy)
            {
                Coroutines.Start(mb, routine);
            }
            return true;
        }
    }
}
