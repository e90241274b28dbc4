/*
 * Yes/no popup variant with all three logging hooks overridden as empty, so it acts like the base
 * quit-confirm popup.
 */
using UnityEngine;

using Tortavel.ToolKit;

namespace Tortavel.Kubiko.UserInterface.Popups
{
	public class PopupUseGameCenter : PopupLevelQuitConfirm
	{
        public PopupUseGameCenter() : base()
        {}

        protected override void LogOpen()
        {
        }

        protected override void LogYesButton()
        {
        }

        protected override void LogNoButton()
        {
        }
    }
}
