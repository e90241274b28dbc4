/*
 * Keeps one multicast delegate per event type in a static dictionary and calls it on SendEvent.
 */
using System;
using System.Collections.Generic;

namespace Tortavel.ToolKit.Events {
	public enum EventType {
		PopupQueStart,
		PopupQueEnd
	}

	/// <summary>Sends parameterless events to the listeners added for each event type.</summary>
	public static class EventManager {
		static Dictionary<EventType, Action> _listeners = new Dictionary<EventType, Action>();

		public static void AddListener(EventType type, Action listener) {
			Action listeners;
			_listeners.TryGetValue(type, out listeners);
			// An absent type leaves listeners null, and null plus listener is just listener, so
			// the first add needs no special case.
			_listeners[type] = listeners + listener;
		}

		public static void RemoveListener(EventType type, Action listener) {
			Action listeners;
			if(_listeners.TryGetValue(type, out listeners)) {
				_listeners[type] = listeners - listener;
			}
		}

		public static void SendEvent(EventType type) {
			Action listeners;
			// Removing every listener leaves a null entry, which this check skips.
			if(_listeners.TryGetValue(type, out listeners) && listeners != null) {
				listeners();
			}
		}
	}
}
