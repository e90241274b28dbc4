using UnityEngine;

namespace Tortavel.ToolKit {
	/// <summary>Opens web, store and mail links outside the game.</summary>
	public static class ExternalLinksManager {
		/// <summary>Both ways open the URL through the engine, which hands it to the system.</summary>
		public static void Open(string url, bool external) {
			Application.OpenURL(url);
		}
	}
}
