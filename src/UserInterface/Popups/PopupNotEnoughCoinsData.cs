/*
 * Carries a confirm callback and a deny callback as one data record.
 */
using UnityEngine;

namespace Tortavel.Kubiko.UserInterface.Popups
{
	internal class PopupNotEnoughCoinsData
	{
		public System.Action Confirm;
		public System.Action Deny;
	}
}
