using System.Collections.Generic;
using UnityEngine;

namespace Tortavel.ToolKit.UserInterface {
	/// <summary>
	/// Base for screen scripts: inits and shows its groups, cycles them every frame and removes its
	/// event listeners when destroyed.
	/// </summary>
	public class UIController : MonoBehaviour {
		List<UIElementsGroup> _groups = new List<UIElementsGroup>();

		protected bool Initialized { get; private set; }

		/// <summary>When true, Start calls Init.</summary>
		protected virtual bool InitOnStart {
			get { return true; }
		}

		void Start() {
			if(InitOnStart) {
				Init();
			}
		}

		void Update() {
			if(Initialized) {
				Cycle(Time.deltaTime);
			}
		}

		void OnDestroy() {
			if(Initialized) {
				Destroy();
			}
		}

		/// <summary>Adds a group that Init inits and shows, Cycle cycles and Hide hides.</summary>
		protected void AddGroup(UIElementsGroup group) {
			_groups.Add(group);
		}

		protected virtual void Init() {
			if(Initialized) {
				return;
			}
			Initialized = true;
			foreach(UIElementsGroup group in _groups) {
				group.Init();
				group.Show();
			}
			CreateEventListeners();
		}

		protected virtual void Cycle(float deltaTime) {
			foreach(UIElementsGroup group in _groups) {
				group.Cycle(deltaTime);
			}
		}

		/// <summary>Hides the added groups and returns the longest of their hide durations.</summary>
		public float Hide() {
			float duration = 0f;
			foreach(UIElementsGroup group in _groups) {
				duration = Mathf.Max(duration, group.Hide());
			}
			return duration;
		}

		protected virtual void Destroy() {
			RemoveEventListeners();
		}

		protected virtual void CreateEventListeners() {
		}

		protected virtual void RemoveEventListeners() {
		}
	}
}
