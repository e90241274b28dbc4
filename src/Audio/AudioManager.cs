using System;
using UnityEngine;
using Tortavel.ToolKit;

namespace Tortavel.Kubiko.Audio
{
	/// <summary>
	/// Sound and music switches. Each toggle raises its event with the new state (PlayerDataManager
	/// stores it); PlaySound plays a clip only while sound is on.
	/// </summary>
	public class AudioManager : SimpleSingleton<AudioManager>
	{
		public event Action<bool> soundStateUpdate;
		public event Action<bool> musicStateUpdate;

		private bool _soundEnabled = true;
		private bool _musicEnabled = true;

		public bool IsSoundEnabled()
		{
			return _soundEnabled;
		}

		public bool IsMusicEnabled()
		{
			return _musicEnabled;
		}

		/// <summary>
		/// Applies the stored states without raising the events.
		/// </summary>
		public void SetSoundAndMusicState(bool soundEnabled, bool musicEnabled)
		{
			_soundEnabled = soundEnabled;
			_musicEnabled = musicEnabled;
		}

		public void ToggleSound()
		{
			_soundEnabled = !_soundEnabled;
			if (soundStateUpdate != null)
				soundStateUpdate(_soundEnabled);
		}

		public void ToggleMusic()
		{
			_musicEnabled = !_musicEnabled;
			if (musicStateUpdate != null)
				musicStateUpdate(_musicEnabled);
		}

		public void PlaySound(AudioClip clip)
		{
			if (_soundEnabled && clip != null)
				AudioSource.PlayClipAtPoint(clip, Vector3.zero);
		}
	}
}
