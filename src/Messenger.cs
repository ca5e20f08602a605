/*
 * Keeps a list of listeners for each Message, each with its owning MonoBehaviour. Broadcast calls
 * those whose delegate type fits the call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static event bus. Each listener belongs to a MonoBehaviour: it hears while its object is
/// inactive and is dropped once the object is destroyed.
/// </summary>
public static class Messenger
{
    private struct Listener
    {
        public MonoBehaviour owner;
        public Delegate callback;
    }

    private static readonly Dictionary<Message, List<Listener>> listeners = new Dictionary<Message, List<Listener>>();

    public static void AddListener(MonoBehaviour owner, Message message, Delegate callback)
    {
        if (!listeners.ContainsKey(message))
        {
            listeners.Add(message, new List<Listener>());
        }
        // Nothing stops duplicates: a callback added twice runs twice. There is no way to remove
        // one except destroying its owner.
        listeners[message].Add(new Listener { owner = owner, callback = callback });
    }

    public static void Broadcast(Message message)
    {
        foreach (Listener listener in GetListeners(message))
        {
            // A listener added as Action<T> is skipped silently by this plain Broadcast.
            Action action = listener.callback as Action;
            if (action != null) action();
        }
    }

    public static void Broadcast<T>(Message message, T arg)
    {
        foreach (Listener listener in GetListeners(message))
        {
            Action<T> action = listener.callback as Action<T>;
            if (action != null) action(arg);
        }
    }

    private static List<Listener> GetListeners(Message message)
    {
        List<Listener> list;
        if (!listeners.TryGetValue(message, out list))
        {
            return new List<Listener>();
        }
        // Unity's overloaded == makes destroyed owners compare null. They are pruned here, lazily,
        // whenever their message is broadcast.
        list.RemoveAll(listener => listener.owner == null);
        // Returns a copy, so callbacks can add listeners during the loop without breaking the
        // enumeration.
        return new List<Listener>(list);
    }
}
