namespace Tortavel.Kubiko.UserInterface.Popups {
	using System;
	using System.Collections.Generic;
	using Tortavel.Kubiko.API;
	using Tortavel.ToolKit;
	
	/// <summary>
	/// Popup not enough coins.
	/// </summary>
	public class PopupNotEnoughCoins : Popup {

		/// <summary>
		/// One entry per PushData; Show throws if the queue is empty.
		/// </summary>
		private Queue<PopupNotEnoughCoinsData> _dataQueue;
		
		/// <summary>
		/// Occurs when confirm.
		/// </summary>
		private event Action Confirm;
		
		/// <summary>
		/// Occurs when deny.
		/// </summary>
		private event Action Deny;
		
		/// <summary>
		/// Pushes the data.
		/// </summary>
		/// <param name='ConfirmHandler'>
		/// Confirm handler.
		/// </param>
		/// <param name='DenyHandler'>
		/// Deny handler.
		/// </param>
		public void PushData(Action ConfirmHandler, Action DenyHandler) {
			PopupNotEnoughCoinsData data = new PopupNotEnoughCoinsData();
			data.Confirm = ConfirmHandler;
			data.Deny = DenyHandler;
			_dataQueue.Enqueue(data);
		}

		/// <summary>
		/// Show this instance.
		/// </summary>
		public override float Show() {
			PopupNotEnoughCoinsData data = _dataQueue.Dequeue();
			if (data != null) {
				Confirm = data.Confirm;
				Deny = data.Deny;
				data = null;
			}
			return base.Show();
		}

		/// <summary>
		/// Back is treated as "No" and raises Deny.
		/// </summary>
		public override bool HandleAndroidBackButton() {
			OnNoButtonClick();
			return true;
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		public override void Init() {
			base.Init();
			_dataQueue = new Queue<PopupNotEnoughCoinsData>();
		}

		/// <summary>
		/// Ons the yes button click.
		/// </summary>
		public void OnYesButtonClick() {
			// Confirm runs after Hide and before ClearHandlers. The coins shop then opens whether
			// or not a Confirm handler was given.
			Hide();
			if (Confirm != null) {
				Confirm();
			}
			ClearHandlers();
			//show shop
			APIManager.Instance.Store.ShowCoinsShop(LogScreens.Game, LogButtons.NotEnoughCoins);
		}
		
		/// <summary>
		/// Ons the no button click.
		/// </summary>
		public void OnNoButtonClick() {
			Hide();
			if (Deny != null) {
				Deny();
			}
			ClearHandlers();
		}

		/// <summary>
		/// Clears the handlers.
		/// </summary>
		protected override void ClearHandlers() {
			Confirm = null;
			Deny = null;
			base.ClearHandlers();
		}
	}
}
