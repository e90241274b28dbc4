using System;
using Tortavel.Kubiko.Data.PlayerData;

namespace Tortavel.Kubiko.API
{
	/// <summary>
	/// Cloud save of the player data. SyncFinished is raised when the cloud has synced, so the
	/// game can download and merge.
	/// </summary>
	public class SyncAPI : APIGroup
	{
		public event Action SyncFinished;

		private GoogleGameServicesWrapper _cloud;

		public SyncAPI() : base(APIs.GoogleGameServices)
		{
		}

		protected override void Use(APIs api)
		{
			_cloud = GoogleGameServicesWrapper.Instance;
			_cloud.CloudSyncFinished += OnCloudSyncFinished;
		}

		public void SavePlayerData(PlayerData data)
		{
			if (_cloud != null)
				_cloud.SaveToCloud(data);
		}

		/// <summary>
		/// The cloud's copy of the player data, or null when there is none.
		/// </summary>
		public PlayerData GetPlayerData()
		{
			return _cloud != null ? _cloud.LoadFromCloud() : null;
		}

		private void OnCloudSyncFinished()
		{
			if (SyncFinished != null)
				SyncFinished();
		}
	}
}
