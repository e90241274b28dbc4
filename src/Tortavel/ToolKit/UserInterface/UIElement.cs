using UnityEngine;

namespace Tortavel.ToolKit.UserInterface {
	/// <summary>A single widget shown and hidden by activating its object.</summary>
	public class UIElement : MonoBehaviour {
		public bool Visible { get; private set; }

		public void Init(bool visible) {
			Visible = visible;
			gameObject.SetActive(visible);
		}

		public void Show() {
			Init(true);
		}

		public void Hide() {
			Init(false);
		}
	}
}
