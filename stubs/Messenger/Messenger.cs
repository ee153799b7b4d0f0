// Stand-in for the "Advanced C# Messenger" community script: named events with typed listeners (Callback delegates).
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

// Thrown when a listener or a broadcast does not match the signature already registered under a name.
public class MessengerException : Exception
{
    public MessengerException(string message) : base(message) { }
}

public static class Messenger
{
    public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    /// <summary>
    /// Listeners here are dropped only when EngineHost.Resetting fires, and all of them at once.
    /// The public Messenger script instead clears its non-permanent events on every scene load.
    /// </summary>
    static Messenger() { EngineHost.Resetting += () => eventTable.Clear(); }

    public static void AddListener(string eventType, Callback handler) => Add(eventType, handler);
    public static void AddListener<T>(string eventType, Callback<T> handler) => Add(eventType, handler);
    public static void AddListener<T, U>(string eventType, Callback<T, U> handler) => Add(eventType, handler);
    public static void RemoveListener(string eventType, Callback handler) => Remove(eventType, handler);
    public static void RemoveListener<T>(string eventType, Callback<T> handler) => Remove(eventType, handler);
    public static void RemoveListener<T, U>(string eventType, Callback<T, U> handler) => Remove(eventType, handler);
    public static void Broadcast(string eventType) { broadcasting?.Invoke(eventType, new object[0]); Listeners<Callback>(eventType)?.Invoke(); }
    public static void Broadcast<T>(string eventType, T arg1) { broadcasting?.Invoke(eventType, new object[] { arg1 }); Listeners<Callback<T>>(eventType)?.Invoke(arg1); }
    public static void Broadcast<T, U>(string eventType, T arg1, U arg2) { broadcasting?.Invoke(eventType, new object[] { arg1, arg2 }); Listeners<Callback<T, U>>(eventType)?.Invoke(arg1, arg2); }

    // Host-facing: told of every broadcast (its name and arguments), so the start can show them.
    public static event Action<string, object[]> broadcasting;

    static void Add(string eventType, Delegate handler)
    {
        eventTable.TryGetValue(eventType, out var current);
        if (current != null && current.GetType() != handler.GetType())
            throw new MessengerException("Listener of type " + handler.GetType().Name + " added to event '" + eventType + "' whose listeners are " + current.GetType().Name);
        eventTable[eventType] = Delegate.Combine(current, handler);
    }

    static void Remove(string eventType, Delegate handler)
    {
        if (!eventTable.TryGetValue(eventType, out var current))
            throw new MessengerException("No listeners to remove for event '" + eventType + "'");
        if (current.GetType() != handler.GetType())
            throw new MessengerException("Listener of type " + handler.GetType().Name + " removed from event '" + eventType + "' whose listeners are " + current.GetType().Name);
        current = Delegate.Remove(current, handler);
        if (current == null) eventTable.Remove(eventType);
        else eventTable[eventType] = current;
    }

    static T Listeners<T>(string eventType) where T : Delegate
    {
        if (!eventTable.TryGetValue(eventType, out var current)) return null;
        return current as T ?? throw new MessengerException("Broadcast of event '" + eventType + "' as " + typeof(T).Name + " but its listeners are " + current.GetType().Name);
    }
}
