/*
 * Chains each event name's listeners into one delegate; DispatchEvent calls that chain only when
 * it is an Action of the dispatched type, and otherwise does nothing.
 */
using System;
using System.Collections.Generic;

public class EventDispatcher
{
	private Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	public void AddEventListener<T>(string eventName, Action<T> listener)
	{
		this.listeners[eventName] = Delegate.Combine(this.listeners.TryGetValue(eventName), listener);
	}

	public void DispatchEvent<T>(string eventName, T value)
	{
		Action<T> listener = this.listeners.TryGetValue(eventName) as Action<T>;
		if (listener != null)
		{
			listener(value);
		}
	}
}
