/*
 * Builds a GameData through the adapter that matches the data source chosen in GlobalSettings.
 */
using UnityEngine;

using Tortavel.Kubiko.Data.GameData.Adapters; 

using Tortavel.Kubiko.Settings;

namespace Tortavel.Kubiko.Data.GameData
{
	public class GameDataReader
	{
		private GameDataSourceType _source;

		public GameDataReader()
		{
			// The source is read once here, so a later settings change does not affect this
			// reader.
			_source = GlobalSettings.Instance.GameDataSource;
		}

		public GameData Load()
		{
			IGameDataAdapter adapter = null;

			// Only SQLite has an adapter; any other source makes Load return null.
			if(_source == GameDataSourceType.SQLite) {
				adapter = new GameDataSQLiteAdapter();
			}
			
			if (adapter != null)
				return adapter.LoadGameData();
			
			return null;
		}
	}
}
