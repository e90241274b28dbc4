/*
 * Reuses the level-quit confirmation popup, overriding its three logging hooks with empty bodies.
 */
using UnityEngine;

using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Localisation;

namespace Tortavel.Kubiko.UserInterface.Popups
{
	public class PopupResetGameConfirm : PopupLevelQuitConfirm
	{
		protected override void LogOpen(){
		}

		protected override void LogYesButton(){}
		protected override void LogNoButton(){}

	}
}
