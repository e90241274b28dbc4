/*
 * Quit-confirm popup variant whose open and Yes logging hooks are overridden empty, while No keeps
 * the base hook.
 */
using UnityEngine;

using Tortavel.ToolKit;

using Tortavel.Kubiko.Settings;
using Tortavel.Kubiko.API;

namespace Tortavel.Kubiko.UserInterface.Popups
{
    public class PopupPromo : PopupLevelQuitConfirm
    {
        public PopupPromo() : base() { }

        protected override void LogOpen()
        {
            
        }

        protected override void LogYesButton()
        {
            
        }
    }
}
