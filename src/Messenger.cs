using System;
using System.Collections.Generic;

/// <summary>
/// Manager class that allows classes to send messages to decoupled listeners.
/// </summary>
static public class Messenger
{
    /// <summary>
    /// Every arity aliases this one dictionary, so an event name is bound to a single callback
    /// signature across all Messenger classes.
    /// </summary>
    static private Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    //No parameters
    static public void AddListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        // Delegate + appends, so adding the same handler twice makes it run twice. If the stored
        // delegate has another type, the cast throws.
        eventTable[eventType] = (Callback)eventTable[eventType] + handler;
    }

    static public void RemoveListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        // Removing a handler that is not present changes nothing. Removing the last one stores
        // null.
        eventTable[eventType] = (Callback)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    static public void Broadcast(string eventType)
    {
        Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
    }

    static public void Broadcast(string eventType, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate d;
        // An unknown event name is a no-op here. A key holding a null delegate reaches the throw
        // branch.
        if (eventTable.TryGetValue(eventType, out d))
        {
            Callback callback = d as Callback;
            if (callback != null)
            {
                // Handlers run synchronously in the order they were added. An exception in one
                // stops the rest.
                callback();
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}

/// <summary>
/// Manager class that allows classes to send messages to decoupled listeners.
/// </summary>
/// <typeparam name="T">The type for the first argument of the callback.</typeparam>
static public class Messenger<T>
{
    static private Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    //Single parameter
    static public void AddListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        // The cast needs the exact closed type, so Messenger<int> and Messenger<long> cannot share
        // a name.
        eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
    }

    static public void RemoveListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    static public void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
    }

    static public void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            // The as-cast fails, and the method throws, when the listeners were added under a
            // different type argument.
            Callback<T> callback = d as Callback<T>;
            if (callback != null)
            {
                callback(arg1);
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}

/// <summary>
/// Manager class that allows classes to send messages to decoupled listeners.
/// </summary>
/// <typeparam name="T">The type for the first argument of the callback.</typeparam>
/// <typeparam name="U">The type for the second argument of the callback.</typeparam>
static public class Messenger<T, U>
{
    static private Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    //Double parameters
    static public void AddListener(string eventType, Callback<T, U> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
    }

    static public void RemoveListener(string eventType, Callback<T, U> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    static public void Broadcast(string eventType, T arg1, U arg2)
    {
        Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
    }

    static public void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            // The types must match exactly, argument order included. Callback<int, float> is not
            // Callback<float, int>.
            Callback<T, U> callback = d as Callback<T, U>;
            if (callback != null)
            {
                callback(arg1, arg2);
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}

/// <summary>
/// Manager class that allows classes to send messages to decoupled listeners.
/// </summary>
/// <typeparam name="T">The type for the first argument of the callback.</typeparam>
/// <typeparam name="U">The type for the second argument of the callback.</typeparam>
/// <typeparam name="V">The type for the third argument of the callback.</typeparam>
static public class Messenger<T, U, V>
{
    static private Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    //Triple parameters
    static public void AddListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
    }

    static public void RemoveListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    static public void Broadcast(string eventType, T arg1, U arg2, V arg3)
    {
        Broadcast(eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE);
    }

    static public void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            // Listeners must use the same three types in the same order as the broadcast.
            Callback<T, U, V> callback = d as Callback<T, U, V>;
            if (callback != null)
            {
                callback(arg1, arg2, arg3);
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}
