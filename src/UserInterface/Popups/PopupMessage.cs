/*
 * Shows a modal message with a single confirm action. PushData queues text and a handler, and each
 * Show dequeues one entry, so every Show needs its own earlier PushData. Init must create the
 * queue before any PushData.
 */
using System;
using System.Collections.Generic;

namespace Tortavel.Kubiko.UserInterface.Popups {
	/// <summary>Popup for show custom message in modal-type window.</summary>
	public class PopupMessage : Popup {
		[UnityEngine.SerializeField]
		private UILabel _label;
		
		private Queue<PopupMessageData> _dataQueue;
		private event Action Confirm;
	
		public void PushData(Action ConfirmHandler, string text) {
			PopupMessageData item = new PopupMessageData();
			item.Confirm = ConfirmHandler;			
			item.text = text;
			_dataQueue.Enqueue(item);
		}

		public override float Show() {
			// Dequeue throws InvalidOperationException on an empty queue.
			PopupMessageData item = _dataQueue.Dequeue();
			string messageString = null;
		    if (item != null) {
				Confirm = item.Confirm;
		        _label.text = item.text;
				messageString = item.text;
				item = null;
			}
			LogOpen(messageString);
		    return base.Show();
		}
		
		public override bool HandleAndroidBackButton() {
			OnConfirmButtonClick();
			return true;
		}
		
		public override void Init()
		{
			base.Init ();
			_dataQueue = new Queue<PopupMessageData>();
		}
	
		/// <summary>
		/// Hides first, then runs the handler once, then clears it.
		/// </summary>
		public void OnConfirmButtonClick() {
			LogConfirm();
	
			Hide();
			if (Confirm != null) Confirm();
			ClearHandlers();
		}
	
		protected override void ClearHandlers() {
			Confirm = null;
			base.ClearHandlers();
		}
	
		#region Analytics
		protected virtual void LogOpen(string message) {
		}
	
		protected virtual void LogConfirm() {
		}
		#endregion
	}
}
