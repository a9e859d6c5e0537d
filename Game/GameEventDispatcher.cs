using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's event bus: listeners register under an event tag and receive every event
/// dispatched with that tag, in the order they registered.
/// A listener is removed by an equal delegate (same target and method), so a new delegate made
/// from the same method removes the one added earlier. A listener added while an event is being
/// delivered gets the next one; a listener removed during delivery is not called after its
/// removal. An exception in one listener is logged and does not stop delivery to the others.
/// </summary>
public static class GameEventDispatcher
{
	static readonly Dictionary<string, List<OnGameEvent>> listeners = new Dictionary<string, List<OnGameEvent>>();

	/// <summary>Registers the listener for events tagged evtTag. Adding the same listener twice is ignored.</summary>
	public static void addListener(string evtTag, OnGameEvent listener)
	{
		if (evtTag == null || listener == null)
			return;
		List<OnGameEvent> list;
		if (!listeners.TryGetValue(evtTag, out list))
		{
			list = new List<OnGameEvent>();
			listeners[evtTag] = list;
		}
		if (!list.Contains(listener))
			list.Add(listener);
	}

	/// <summary>Removes a listener equal to the given one from evtTag; nothing happens when there is none.</summary>
	public static void removeListener(string evtTag, OnGameEvent listener)
	{
		if (evtTag == null || listener == null)
			return;
		List<OnGameEvent> list;
		if (listeners.TryGetValue(evtTag, out list))
		{
			list.Remove(listener);
			if (list.Count == 0)
				listeners.Remove(evtTag);
		}
	}

	/// <summary>Delivers evt to the listeners of evt.tag, with sender as the first argument.</summary>
	public static void dispatcherEvent(object sender, GameEvent evt)
	{
		if (evt == null || evt.tag == null)
			return;
		List<OnGameEvent> list;
		if (!listeners.TryGetValue(evt.tag, out list))
			return;
		OnGameEvent[] snapshot = list.ToArray();
		for (int i = 0; i < snapshot.Length; i++)
		{
			if (i > 0 && !list.Contains(snapshot[i]))
				continue;
			try
			{
				snapshot[i](sender, evt);
			}
			catch (Exception e)
			{
				Debug.LogError("GameEventDispatcher: a listener of " + evt.tag + " failed: " + e);
			}
		}
	}
}
