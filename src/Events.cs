/*
 * Shared list of event handlers, kept per GameEvent type.
 */
using System;
using System.Collections.Generic;

public class Events {

	public delegate void EventDelegate<T>(T e) where T : GameEvent;

	public static readonly Events instance = new Events ();

	/// <summary>
	/// One delegate per event type, built by Delegate.Combine; a type seen for the first time
	/// combines with null and stores the handler alone.
	/// </summary>
	private Dictionary<Type, Delegate> handlers = new Dictionary<Type, Delegate>();

	public void AddListener<T>(EventDelegate<T> handler) where T : GameEvent {
		Delegate current;
		handlers.TryGetValue (typeof(T), out current);
		handlers [typeof(T)] = Delegate.Combine (current, handler);
	}

	public void RemoveListener<T>(EventDelegate<T> handler) where T : GameEvent {
		Delegate current;
		if (handlers.TryGetValue (typeof(T), out current)) {
			// Removing the last handler leaves the type mapped to null rather than deleting the
			// key.
			handlers [typeof(T)] = Delegate.Remove (current, handler);
		}
	}

}
