using System;
using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// Delivers each announced Message to the subscribers of its type, in the order they subscribed.
/// Kept across scene loads.
/// </summary>
public class MessageBus : SingletonMono<MessageBus>
{
    private Dictionary<MessageBusType, List<Action<Message>>> subscribers = new Dictionary<MessageBusType, List<Action<Message>>>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void Subscribe(MessageBusType type, Action<Message> handler)
    {
        if (!subscribers.ContainsKey(type))
        {
            subscribers[type] = new List<Action<Message>>();
        }
        subscribers[type].Add(handler);
    }

    public void Unsubscribe(MessageBusType type, Action<Message> handler)
    {
        if (subscribers.ContainsKey(type))
        {
            subscribers[type].Remove(handler);
        }
    }

    public static void Annouce(Message message)
    {
        Instance.Deliver(message);
    }

    /// <summary>
    /// Works on a copy, so a handler may subscribe or unsubscribe while the message goes round.
    /// </summary>
    private void Deliver(Message message)
    {
        if (!subscribers.ContainsKey(message.type))
        {
            return;
        }
        foreach (Action<Message> handler in subscribers[message.type].ToArray())
        {
            handler(message);
        }
    }
}
