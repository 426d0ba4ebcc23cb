using System;
using System.Collections.Generic;

public delegate void Callback();

/// <summary>
/// Event hub: each event name maps to the combined delegate of its listeners.
/// </summary>
public static class Messenger
{
    public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    public static void AddListener(string eventType, Callback handler)
    {
        eventTable.TryGetValue(eventType, out Delegate d);
        eventTable[eventType] = (Callback)d + handler;
    }

    /// <summary>
    /// Takes one matching listener off; the key is dropped when none is left.
    /// </summary>
    public static void RemoveListener(string eventType, Callback handler)
    {
        if (eventTable.TryGetValue(eventType, out Delegate d))
        {
            Callback rest = (Callback)d - handler;
            if (rest == null)
            {
                eventTable.Remove(eventType);
            }
            else
            {
                eventTable[eventType] = rest;
            }
        }
    }

    public static void Broadcast(string eventType)
    {
        if (eventTable.TryGetValue(eventType, out Delegate d))
        {
            ((Callback)d)?.Invoke();
        }
    }

    public static void Cleanup()
    {
        eventTable.Clear();
    }
}
