// Stands in for the MasterAudio sound plug-in. Sound output is a device: playing a sound group
// records its name in PlayedSounds for a host to read.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public static class MasterAudio
	{
		public enum AudioLocation
		{
			Clip,
		}

		/// <summary>
		/// The sound groups played, in order.
		/// </summary>
		public static List<string> PlayedSounds = new List<string>();

		public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChained = false, bool isSingleSubscribedPlay = false)
		{
			PlayedSounds.Add(sType);
		}
	}

	/// <summary>
	/// A group of sound variations in the mixer.
	/// </summary>
	public class MasterAudioGroup : MonoBehaviour
	{
	}

	/// <summary>
	/// A bus that groups are routed through.
	/// </summary>
	public class GroupBus
	{
	}
}
