// Stand-in for UnityEngine (Unity 5.x): Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;
        internal bool awoken;
        internal bool enabledDelivered;
        internal bool started;

        public GameObject gameObject
        {
            get { return gameObjectRef; }
        }

        public Transform transform
        {
            get { return gameObjectRef == null ? null : gameObjectRef.transform; }
        }

        public override string name
        {
            get { return gameObjectRef == null ? base.name : gameObjectRef.name; }
            set
            {
                if (gameObjectRef == null)
                {
                    base.name = value;
                }
                else
                {
                    gameObjectRef.name = value;
                }
            }
        }

        public string tag
        {
            get { return gameObjectRef.tag; }
            set { gameObjectRef.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObjectRef.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObjectRef.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObjectRef.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return gameObjectRef.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObjectRef.GetComponents<T>();
        }

        public void GetComponents<T>(List<T> results)
        {
            gameObjectRef.GetComponents<T>(results);
        }

        public Component[] GetComponents(Type type)
        {
            return gameObjectRef.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return gameObjectRef.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return gameObjectRef.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return gameObjectRef.GetComponentInChildren(type);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return gameObjectRef.GetComponentInChildren(type, includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObjectRef.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            gameObjectRef.GetComponentsInChildren<T>(includeInactive, results);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return gameObjectRef.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObjectRef.GetComponentInParent<T>();
        }

        public Component GetComponentInParent(Type type)
        {
            return gameObjectRef.GetComponentInParent(type);
        }

        public T[] GetComponentsInParent<T>()
        {
            return gameObjectRef.GetComponentsInParent<T>();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            return gameObjectRef.GetComponentsInParent<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            gameObjectRef.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            gameObjectRef.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            gameObjectRef.SendMessage(methodName, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            gameObjectRef.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName)
        {
            gameObjectRef.BroadcastMessage(methodName);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            gameObjectRef.BroadcastMessage(methodName, parameter);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            gameObjectRef.BroadcastMessage(methodName, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            gameObjectRef.BroadcastMessage(methodName, parameter, options);
        }

        public void SendMessageUpwards(string methodName)
        {
            gameObjectRef.SendMessageUpwards(methodName);
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            gameObjectRef.SendMessageUpwards(methodName, value);
        }

        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            gameObjectRef.SendMessageUpwards(methodName, options);
        }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            gameObjectRef.SendMessageUpwards(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledRaw = true;

        public bool enabled
        {
            get { return enabledRaw; }
            set
            {
                if (enabledRaw == value)
                {
                    return;
                }
                enabledRaw = value;
                if (gameObjectRef != null && gameObjectRef.IsLive && !destroyed)
                {
                    Engine.Refresh(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledRaw && gameObjectRef != null && gameObjectRef.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null");
                return null;
            }
            if (gameObjectRef == null || !gameObjectRef.IsLive || !gameObjectRef.activeInHierarchy || destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = MessageCache.Call(this, methodName, value) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            Coroutine c = StartCoroutine(routine);
            if (c != null)
            {
                c.methodName = methodName;
            }
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, c => c.root == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, c => c == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutines.Stop(this, c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutines.Stop(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            Coroutines.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Coroutines.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Coroutines.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Coroutines.CancelInvoke(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Coroutines.IsInvoking(this, methodName);
        }

        public bool IsInvoking()
        {
            return Coroutines.IsInvoking(this, null);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
