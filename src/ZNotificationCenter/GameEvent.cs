using Tortavel.ToolKit.Events;

namespace ZNotificationCenter {
	/// <summary>
	/// Global names of the toolkit's events: a popup run starting shows the pause overlay and its
	/// end hides it.
	/// </summary>
	public static class GameEvent {
		public const EventType GLOBAL_SHOW_POPUP = EventType.PopupQueStart;
		public const EventType GLOBAL_HIDE_POPUP = EventType.PopupQueEnd;
	}
}
