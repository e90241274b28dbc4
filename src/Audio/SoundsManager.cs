using System.Collections.Generic;
using UnityEngine;
using Tortavel.ToolKit;

namespace Tortavel.Kubiko.Audio
{
	/// <summary>
	/// The game's own sounds, picked by ButtonSound.defaultSound.
	/// </summary>
	public enum SoundType
	{
		None,
		ButtonClick,
		ButtonBack
	}

	/// <summary>
	/// Hands out one clip per SoundType, loaded from Resources/Sounds/&lt;type&gt; on first request.
	/// </summary>
	public class SoundsManager : SimpleSingleton<SoundsManager>
	{
		private Dictionary<SoundType, AudioClip> _clips = new Dictionary<SoundType, AudioClip>();

		/// <summary>
		/// The same clip on every call, unless reload asks for it to be loaded again.
		/// </summary>
		public AudioClip GetAudioClip(SoundType type, bool reload)
		{
			AudioClip clip;
			if (reload || !_clips.TryGetValue(type, out clip))
				_clips[type] = clip = Resources.Load<AudioClip>("Sounds/" + type);

			return clip;
		}
	}
}
