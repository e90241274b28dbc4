/*
 * Pairs a confirm callback with a result flag that is false by default.
 */
using UnityEngine;

namespace Tortavel.Kubiko.UserInterface.Popups
{
	internal class PopupTransactionResultData
	{
		public System.Action Confirm;
		public bool result = false;
	}
}
