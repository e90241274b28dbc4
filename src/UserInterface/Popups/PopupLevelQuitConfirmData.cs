namespace Tortavel.Kubiko.UserInterface.Popups
{
	/// <summary>
	/// Callbacks held for one yes/no popup display.
	/// </summary>
	internal class PopupLevelQuitConfirmData
	{
		public System.Action Confirm;
		public System.Action Deny;
	}
}
