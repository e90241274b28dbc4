/*
 * Quit-confirm popup variant that overrides all three logging hooks with empty bodies, so it
 * behaves like its base.
 */
using UnityEngine;

using Tortavel.ToolKit;

using Tortavel.Kubiko.API;

namespace Tortavel.Kubiko.UserInterface.Popups
{
	public class PopupQuitGame : PopupLevelQuitConfirm
	{
        public PopupQuitGame() : base()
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
