/*
 * Delays a share request until the camera has rendered: TakeAndShareScreenShot stores the message
 * and sets a flag, and OnPostRender uses that flag once.
 */
using UnityEngine;

namespace Tortavel.Kubiko.Helpers {
	public class AndroidScreenshot : MonoBehaviour {
		
		bool _takeScreenshot;
		string _message = string.Empty;

		public void TakeAndShareScreenShot(string message) {
			_message = message;
			_takeScreenshot = true;
		}
		
		void OnPostRender() {
			if(_takeScreenshot) {
				Debug.Log("Share");
				StuckPixel.SPAndroidShare.ShareScreenBytes("Kubiko", _message, true);
				_takeScreenshot = false;
			}
		}
	}
}
