/*
 * Yes/no popup whose confirm and deny callbacks are queued by PushData, with one pair taken per
 * Show, so each push must come before its Show. Init must run before PushData because it creates
 * the queue. A button click hides the popup, runs the matching callback and then clears both, and
 * the Android back button counts as No. Subclasses override the three empty Log hooks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Tortavel.ToolKit;

using Tortavel.Kubiko.Settings;
using Tortavel.Kubiko.Localisation;
using Tortavel.Kubiko.API;

namespace Tortavel.Kubiko.UserInterface.Popups
{
	public class PopupLevelQuitConfirm : Popup
	{
		private Queue<PopupLevelQuitConfirmData> _dataQueue;

		private event System.Action Confirm;
		private event System.Action Deny;

		public PopupLevelQuitConfirm()
		{

		}

		public void PushData(System.Action ConfirmHandler, System.Action DenyHandler)
		{
			PopupLevelQuitConfirmData data = new PopupLevelQuitConfirmData();
			data.Confirm = ConfirmHandler;
			data.Deny = DenyHandler;
			
			_dataQueue.Enqueue(data);
		}

		public override float Show ()
		{
			// Dequeue on an empty queue throws, so Show needs a pending PushData.
			PopupLevelQuitConfirmData data = _dataQueue.Dequeue();

			if(data != null)
			{
				Confirm = data.Confirm;
				Deny = data.Deny;
				data = null;

            }
            LogOpen();

			return base.Show();
		}

		public override bool HandleAndroidBackButton()
		{
			OnNoButtonClick();
			return true;
		}

        public override void Init()
        {
            base.Init();

            // Recreated on each Init, which drops any queued pairs.
            _dataQueue = new Queue<PopupLevelQuitConfirmData>();
        }
		
		public void OnYesButtonClick()
		{
            LogYesButton();

            Hide ();

			if(Confirm != null)
				Confirm();

            ClearHandlers();
        }

		public void OnNoButtonClick()
		{
            LogNoButton();

            Hide();

            if (Deny != null)
				Deny();

            ClearHandlers();
        }

        protected override void ClearHandlers()
        {
            Confirm = null;
            Deny = null;

            base.ClearHandlers();
        }

        protected virtual void LogOpen() { }
        protected virtual void LogYesButton() { }
        protected virtual void LogNoButton() { }
	}
}
