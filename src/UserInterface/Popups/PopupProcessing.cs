namespace Tortavel.Kubiko.UserInterface.Popups {
	/// <summary>
	/// Popup processing.
	/// </summary>
	public class PopupProcessing : Popup {

		/// <summary>
		/// Show this instance.
		/// </summary>
		public override float Show() {
			return base.Show();
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		public override void Init() {
			base.Init();
			// This is set after base.Init, so this value wins over anything base.Init assigns.
			_skippable = true;
		}
	}
}
