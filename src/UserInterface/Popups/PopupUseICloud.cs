/*
 * Yes/no popup variant with all three logging hooks overridden as empty, so it acts like its base
 * popup.
 */
using UnityEngine;

using Tortavel.ToolKit;

namespace Tortavel.Kubiko.UserInterface.Popups
{
	public class PopupUseICloud : PopupLevelQuitConfirm
	{
        public PopupUseICloud() : base()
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
