/*
 * Restart confirmation popup that adds nothing to the queued yes/no behaviour it inherits.
 */
using UnityEngine;

using Tortavel.ToolKit;

using Tortavel.Kubiko.Settings;
using Tortavel.Kubiko.Localisation;

namespace Tortavel.Kubiko.UserInterface.Popups
{
	public class PopupRestartConfirm : PopupLevelQuitConfirm
	{
        public PopupRestartConfirm() : base(){}
    }
}
