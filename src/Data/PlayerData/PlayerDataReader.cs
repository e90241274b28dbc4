using System;
using System.IO;
using UnityEngine;
using Tortavel.Kubiko.Data.GameData;
using Tortavel.Kubiko.Settings;
using Tortavel.ToolKit;

namespace Tortavel.Kubiko.Data.PlayerData
{
	/// <summary>
	/// Reads and writes PlayerData from the source GlobalSettings names. Only the serialized file
	/// source exists: the save file under Application.persistentDataPath.
	/// </summary>
	public class PlayerDataReader
	{
		private PlayerDataSourceType _source;

		public PlayerDataReader()
		{
			_source = GlobalSettings.Instance.PlayerDataSource;
		}

		/// <summary>
		/// True when the data was written.
		/// </summary>
		public bool Save(PlayerData data)
		{
			if (_source != PlayerDataSourceType.SerializedFile)
				return false;

			try
			{
				File.WriteAllBytes(FilePath, Serialization.UnitySerializer.Serialize(data));
				return true;
			}
			catch (Exception e)
			{
				ZedLogger.Log("Can't save player data: " + e.Message, LoggerContext.General);
				return false;
			}
		}

		/// <summary>
		/// Null when there is no readable save file.
		/// </summary>
		public PlayerData Load()
		{
			if (_source != PlayerDataSourceType.SerializedFile || !File.Exists(FilePath))
				return null;

			try
			{
				return Serialization.UnitySerializer.Deserialize<PlayerData>(File.ReadAllBytes(FilePath));
			}
			catch (Exception e)
			{
				ZedLogger.Log("Can't read player data: " + e.Message, LoggerContext.General);
				return null;
			}
		}

		private string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, GlobalSettings.Instance.SaveGameFilename); }
		}
	}
}
