namespace Tortavel.Kubiko.UserInterface.Popups {
	using UnityEngine;
	using Tortavel.ToolKit;
	
	/// <summary>
	/// Popup social sharing result.
	/// </summary>
	public class PopupSocialSharingResult : PopupTransactionResult {

		/// <summary>
		/// Both hooks stay empty, so this popup logs nothing on open or confirm.
		/// </summary>
		protected override void LogOpen() {
			// blank but don't remove
		}
		
		protected override void LogConfirm() {
			// blank but don't remove
		}
	}
}
