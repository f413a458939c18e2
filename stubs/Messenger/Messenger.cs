// Stand-in for the "Advanced C# Messenger" helper: string-named events with 0 to 3 typed arguments.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

public static class Messenger
{
    public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
    public static List<string> permanentMessages = new List<string>();

    static MessengerHelper sHelper;

    public static void MarkAsPermanent(string eventType)
    {
        EnsureHelper();
        permanentMessages.Add(eventType);
    }

    /// <summary>Drops every listener of events not marked permanent; runs on each scene load.</summary>
    public static void Cleanup()
    {
        foreach (string eventType in new List<string>(eventTable.Keys))
        {
            if (!permanentMessages.Contains(eventType))
            {
                eventTable.Remove(eventType);
            }
        }
    }

    public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
    public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }
    public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { Add(eventType, handler); }
    public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler) { Add(eventType, handler); }

    public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }
    public static void RemoveListener<T>(string eventType, Callback<T> handler) { Remove(eventType, handler); }
    public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler) { Remove(eventType, handler); }
    public static void RemoveListener<T, U, V>(string eventType, Callback<T, U, V> handler) { Remove(eventType, handler); }

    public static void Broadcast(string eventType)
    {
        Callback c = Listeners<Callback>(eventType);
        if (c != null)
        {
            c();
        }
    }

    public static void Broadcast<T>(string eventType, T arg1)
    {
        Callback<T> c = Listeners<Callback<T>>(eventType);
        if (c != null)
        {
            c(arg1);
        }
    }

    public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
    {
        Callback<T, U> c = Listeners<Callback<T, U>>(eventType);
        if (c != null)
        {
            c(arg1, arg2);
        }
    }

    public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
    {
        Callback<T, U, V> c = Listeners<Callback<T, U, V>>(eventType);
        if (c != null)
        {
            c(arg1, arg2, arg3);
        }
    }

    static void Add(string eventType, Delegate handler)
    {
        EnsureHelper();
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d) && d != null && d.GetType() != handler.GetType())
        {
            throw new InvalidOperationException(string.Format(
                "Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}",
                eventType, d.GetType().Name, handler.GetType().Name));
        }
        eventTable[eventType] = Delegate.Combine(d, handler);
    }

    /// <summary>
    /// In this stub, removing from an unknown event or with another signature silently does
    /// nothing. The Advanced C# Messenger throws in both cases.
    /// </summary>
    static void Remove(string eventType, Delegate handler)
    {
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d) && d != null && d.GetType() == handler.GetType())
        {
            d = Delegate.Remove(d, handler);
            if (d == null)
            {
                eventTable.Remove(eventType);
            }
            else
            {
                eventTable[eventType] = d;
            }
        }
    }

    /// <summary>The listeners of an event, or null when it has none; a listener of another signature throws.</summary>
    static T Listeners<T>(string eventType) where T : class
    {
        Delegate d;
        if (!eventTable.TryGetValue(eventType, out d) || d == null)
        {
            return null;
        }
        T c = d as T;
        if (c == null)
        {
            throw new InvalidOperationException(string.Format(
                "Broadcasting message \"{0}\" but listeners have a different signature than the broadcaster.", eventType));
        }
        return c;
    }

    static void EnsureHelper()
    {
        if (sHelper == null)
        {
            sHelper = new GameObject("MessengerHelper").AddComponent<MessengerHelper>();
        }
    }

    internal static void HelperGone(MessengerHelper helper)
    {
        if (sHelper == helper)
        {
            sHelper = null;
        }
        Cleanup();
    }
}

/// <summary>A scene object: when a scene load unloads it, the non-permanent listeners go, before the new scene wakes.</summary>
public sealed class MessengerHelper : MonoBehaviour
{
    void OnDestroy()
    {
        Messenger.HelperGone(this);
    }
}
