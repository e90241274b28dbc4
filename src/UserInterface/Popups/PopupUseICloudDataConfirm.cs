/*
 * Keeps the level-quit confirm behavior, with its three analytics hooks doing nothing.
 */
namespace Tortavel.Kubiko.UserInterface.Popups {
	public class PopupUseICloudDataConfirm : PopupLevelQuitConfirm {
		#region Analytics
		protected override void LogOpen() {
		}
	
		protected override void LogYesButton() {
		}
	
		protected override void LogNoButton() {
		}
		#endregion
	}
}
