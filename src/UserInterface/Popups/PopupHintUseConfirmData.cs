namespace Tortavel.Kubiko.UserInterface.Popups
{
	/// <summary>
	/// Callbacks, header key, hint price and coin balance held for one hint-use popup display.
	/// </summary>
	internal class PopupHintUseConfirmData
	{
		public System.Action Confirm;
		public System.Action Deny;
		public string message;
		public int price;
		public int balance;
	}
}
