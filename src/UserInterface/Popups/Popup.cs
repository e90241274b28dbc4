/*
 * Base popup on UIElementsGroup that passes Show and Hide through unchanged. Subclasses get hooks
 * that do nothing by default: the Android back button is left unhandled, the confirm and cancel
 * events are empty and handler clearing does nothing.
 */
using UnityEngine;

using Tortavel.ToolKit.UserInterface;
using Tortavel.ToolKit;

namespace Tortavel.Kubiko.UserInterface.Popups
{
    public class Popup : UIElementsGroup
    {
        protected bool _skippable;

        public Popup()
        {}

        public override float Show()
        {
            return base.Show();
        }

        public override float Hide()
        {
            return base.Hide();
        }

		public virtual bool HandleAndroidBackButton()
		{
			return false;
		}
		
		protected void SendConfirmEvent()
		{
		}
		
		protected void SendCancelEvent()
		{

		}

        public bool Skippable
        {
            get
            {
                return _skippable;
            }
        }

        protected virtual void ClearHandlers()
        {
        }
    }
}
