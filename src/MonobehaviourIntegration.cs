/*
 * Extension methods that let a MonoBehaviour call Messenger with this-syntax. Listener calls hand
 * the behaviour on as the owner, while broadcasts drop it and send only the message and its
 * argument.
 */
using System;
using UnityEngine;

/// <summary>
/// Messenger calls for MonoBehaviours; a listener lives as long as its MonoBehaviour.
/// </summary>
public static class MonobehaviourIntegration
{
    public static void AddListener(this MonoBehaviour behaviour, Message message, Action callback)
    {
        Messenger.AddListener(behaviour, message, callback);
    }

    public static void AddListener<T>(this MonoBehaviour behaviour, Message message, Action<T> callback)
    {
        Messenger.AddListener(behaviour, message, callback);
    }

    /// <summary>
    /// The behaviour argument only makes the extension-call form possible and is not passed on.
    /// </summary>
    public static void Broadcast(this MonoBehaviour behaviour, Message message)
    {
        Messenger.Broadcast(message);
    }

    public static void Broadcast<T>(this MonoBehaviour behaviour, Message message, T arg)
    {
        Messenger.Broadcast(message, arg);
    }
}
