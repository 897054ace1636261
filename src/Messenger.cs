/*
 * Keeps one multicast delegate per event name in a static dictionary. AddListener chains handlers
 * with Delegate.Combine. Broadcast invokes the stored delegate only when it is exactly the
 * Callback type of that arity and those type arguments.
 */
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

/// <summary>
/// Named broadcasts to the listeners of that name. A broadcast that no one listens to does nothing.
/// </summary>
public static class Messenger
{
  private static readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

  public static void AddListener<T>(string eventType, Callback<T> handler)
  {
    listeners.TryGetValue(eventType, out var current);
    // A missing key leaves current null, and Combine(null, handler) gives handler. Adding a
    // different Callback type under a name already in use makes Combine throw ArgumentException.
    listeners[eventType] = Delegate.Combine(current, handler);
  }

  public static void Broadcast(string eventType)
  {
    (Listener(eventType) as Callback)?.Invoke();
  }

  /// <summary>
  /// When the types don't match, "as" gives null and nothing runs. For example,
  /// Broadcast&lt;int&gt; on an event registered with Callback&lt;bool&gt; does nothing.
  /// </summary>
  public static void Broadcast<T>(string eventType, T arg1)
  {
    (Listener(eventType) as Callback<T>)?.Invoke(arg1);
  }

  public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
  {
    (Listener(eventType) as Callback<T, U>)?.Invoke(arg1, arg2);
  }

  private static Delegate Listener(string eventType)
  {
    listeners.TryGetValue(eventType, out var listener);
    return listener;
  }
}
