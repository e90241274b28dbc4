using Tortavel.ToolKit;
using Tortavel.Kubiko.Data.PlayerData;

namespace Tortavel.Kubiko.Helpers {
	/// <summary>
	/// Tells which tutorials are still due, from the player's completed tutorials.
	/// </summary>
	public class TutorialManager : SimpleSingleton<TutorialManager> {
		public const int GENERAL_TUTORIAL = 90;
		public const int SHARING_SUGGESTION = 3;

		public bool DisplayGeneralTutorial() {
			return !PlayerDataManager.Instance.IsTutorialCompleted(GENERAL_TUTORIAL);
		}

		public bool DisplaySharingSuggestion() {
			return !PlayerDataManager.Instance.IsTutorialCompleted(SHARING_SUGGESTION);
		}
	}
}
