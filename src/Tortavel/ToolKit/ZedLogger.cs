/*
 * Sends messages to the engine's log at three levels, each prefixed with its context name.
 */
using UnityEngine;

namespace Tortavel.ToolKit {
	public enum LoggerContext {
		General,
		iCloud
	}

	/// <summary>Writes messages to the engine's log, tagged with their context.</summary>
	public static class ZedLogger {
		public static void Log(string message, LoggerContext context) {
			// The enum member's name forms the tag, for example "[iCloud] message".
			Debug.Log("[" + context + "] " + message);
		}

		public static void LogWarning(string message, LoggerContext context) {
			Debug.LogWarning("[" + context + "] " + message);
		}

		public static void LogError(string message, LoggerContext context) {
			Debug.LogError("[" + context + "] " + message);
		}
	}
}
