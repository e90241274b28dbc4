namespace Tortavel.Kubiko.UserInterface.Popups {
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	/// <summary>
	/// Popup transaction result.
	/// </summary>
	public class PopupTransactionResult : Popup {
		
		[SerializeField] private UILabel _successLabel;
		[SerializeField] private UILabel _failureLabel;
		
		/// <summary>
		/// One entry per PushData; Show throws on an empty queue.
		/// </summary>
		private Queue<PopupTransactionResultData> _dataQueue;
		
		/// <summary>
		/// Occurs when confirm.
		/// </summary>
		private event Action Confirm;
		
		/// <summary>
		/// Pushes the data.
		/// </summary>
		/// <param name='ConfirmHandler'>
		/// Confirm handler.
		/// </param>
		public void PushData(Action ConfirmHandler, bool result) {
			PopupTransactionResultData data = new PopupTransactionResultData();
			data.Confirm = ConfirmHandler;
			data.result = result;
			_dataQueue.Enqueue(data);
		}

		/// <summary>
		/// Show this instance.
		/// </summary>
		public override float Show() {
			PopupTransactionResultData data = _dataQueue.Dequeue();
			if (data != null) {
				Confirm = data.Confirm;
				// Exactly one of the success and failure labels is active, chosen by result.
				NGUITools.SetActive(_successLabel.gameObject, data.result);
				NGUITools.SetActive(_failureLabel.gameObject, !data.result);
				data = null;
			}
			//log
			LogOpen();
			//done
			return base.Show();
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		public override void Init() {
			base.Init();
			_dataQueue = new Queue<PopupTransactionResultData>();
		}
		
		/// <summary>
		/// Handles the android back button.
		/// </summary>
		/// <returns>
		/// The android back button.
		/// </returns>
		public override bool HandleAndroidBackButton() {
			// Back acts as confirm, so the Confirm callback still runs.
			OnConfirmButtonClick();
			return true;
		}

		/// <summary>
		/// Ons the confirm button click.
		/// </summary>
		public void OnConfirmButtonClick() {
			// This logs before hiding. LogOpen and LogConfirm are empty here and exist for
			// subclasses to override.
			LogConfirm();
			Hide();
			if (Confirm != null) {
				Confirm();
			}
			ClearHandlers();
		}

		/// <summary>
		/// Clears the handlers.
		/// </summary>
		protected override void ClearHandlers() {
			Confirm = null;
			base.ClearHandlers();
		}

		/// <summary>
		/// Logs the open.
		/// </summary>
		protected virtual void LogOpen() {

		}

		/// <summary>
		/// Logs the confirm.
		/// </summary>
		protected virtual void LogConfirm() {

		}
	}
}
