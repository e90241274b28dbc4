using System;

namespace Tortavel.Kubiko.API
{
	/// <summary>
	/// Base of the service wrappers. Creating one sets it up and hooks its service's callbacks;
	/// Initialized is raised once the service is ready.
	/// </summary>
	public abstract class APIWrapper<T> where T : APIWrapper<T>
	{
		private static T _instance;

		public event Action Initialized;

		/// <summary>
		/// The one wrapper of this service, created on first access.
		/// </summary>
		public static T Instance
		{
			get
			{
				if (_instance == null)
					_instance = (T)Activator.CreateInstance(typeof(T), true);
				return _instance;
			}
		}

		protected APIWrapper()
		{
			Setup();
			CreateEventListeners();
		}

		protected abstract void Setup();

		protected abstract void CreateEventListeners();

		protected abstract void RemoveEventListeners();

		protected void SendInitializedEvent()
		{
			if (Initialized != null)
				Initialized();
		}
	}
}
