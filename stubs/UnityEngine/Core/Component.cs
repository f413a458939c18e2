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

        public T GetComponent<T>()
        {
            return gameObjectRef.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObjectRef.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObjectRef.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObjectRef.GetComponentInParent<T>();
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
    }

    public class MonoBehaviour : Behaviour
    {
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
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, c => c.root == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.Stop(this, c => true);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Coroutines.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke(string methodName)
        {
            Coroutines.CancelInvoke(this, methodName);
        }
    }
}
