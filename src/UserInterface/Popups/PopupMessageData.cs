namespace Tortavel.Kubiko.UserInterface.Popups
{
	/// <summary>
	/// Callback and text held for one message popup display.
	/// </summary>
	internal class PopupMessageData
	{
		public System.Action Confirm;
		public string text;
	}
}
