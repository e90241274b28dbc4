using System.Collections;
using UnityEngine;
using Tortavel.ToolKit.UserInterface;
using Tortavel.Kubiko.Data.PlayerData;

namespace Tortavel.Kubiko.UserInterface.Game.Groups {
	/// <summary>
	/// Shows one tutorial at a time for a few seconds; a shown tutorial counts as completed.
	/// </summary>
	public class UITutorialGroup : UIElementsGroup {
		/// <summary>Tutorial elements, indexed by tutorial number.</summary>
		[SerializeField] UIElement[] _tutorials;
		UIElement _visibleTutorial;
		IEnumerator _hideWithDelay;

		public override void Init() {
			base.Init();
			foreach(UIElement tutorial in _tutorials) {
				tutorial.Init(false);
			}
		}

		public void Show(int tutorial, float seconds) {
			HideVisibleTutorial();
			_visibleTutorial = _tutorials[tutorial];
			_visibleTutorial.Show();
			PlayerDataManager.Instance.MarkTutorialAsCompleted(tutorial);
			Show();
			_hideWithDelay = HideWithDelay(seconds);
			StartCoroutine(_hideWithDelay);
		}

		public void HideVisibleTutorial() {
			if(_visibleTutorial != null) {
				StopCoroutine(_hideWithDelay);
				_visibleTutorial.Hide();
				_visibleTutorial = null;
				Hide();
			}
		}

		IEnumerator HideWithDelay(float delay) {
			yield return new WaitForSeconds(delay);
			HideVisibleTutorial();
		}
	}
}
