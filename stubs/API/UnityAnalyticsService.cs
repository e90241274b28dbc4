// Stands in for the Unity Analytics service: instead of sending each custom event, it records it
// in Events as "name key=value key=value".
using System.Collections.Generic;

namespace Tortavel.Kubiko.API
{
	public static class UnityAnalyticsService
	{
		public static List<string> Events = new List<string>();

		public static void CustomEvent(string eventName, IDictionary<string, object> data)
		{
			string text = eventName;
			foreach (KeyValuePair<string, object> pair in data)
				text += " " + pair.Key + "=" + pair.Value;
			Events.Add(text);
		}
	}
}
