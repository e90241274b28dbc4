using System;
using UnityEngine;

namespace Tortavel.ToolKit.UserInterface {
	/// <summary>
	/// A group of widgets shown and hidden together by activating its object. Closed is raised
	/// once a hide has run its duration on the engine's clock, after the object is deactivated.
	/// </summary>
	public class UIElementsGroup : MonoBehaviour {
		[SerializeField] protected float _duration = 0.3f;

		public event Action<UIElementsGroup> Closed;

		bool _visible;
		bool _closing;
		float _closeTimer;

		/// <summary>Hides the group at once, without raising Closed.</summary>
		public virtual void Init() {
			_visible = false;
			_closing = false;
			gameObject.SetActive(false);
		}

		public virtual float Show() {
			_visible = true;
			_closing = false;
			gameObject.SetActive(true);
			return _duration;
		}

		/// <summary>Starts hiding a visible group; a hidden one is left as it is.</summary>
		public virtual float Hide() {
			if(!_visible) {
				return 0f;
			}
			_visible = false;
			_closing = true;
			_closeTimer = _duration;
			return _duration;
		}

		public virtual void Cycle(float deltaTime) {
		}

		void Update() {
			if(_closing && (_closeTimer -= Time.deltaTime) <= 0f) {
				_closing = false;
				gameObject.SetActive(false);
				if(Closed != null) {
					Closed(this);
				}
			}
		}
	}
}
