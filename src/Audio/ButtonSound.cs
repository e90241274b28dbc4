/*
 * Plays a clip through the shared AudioManager when a hover, press or click message matches the
 * inherited trigger while the component is enabled. Hover and press each fire on either entry or
 * exit, depending on which trigger is chosen.
 */
using UnityEngine;
using Tortavel.ToolKit;

namespace Tortavel.Kubiko.Audio
{
	/// <summary>
	/// Plays an attached AudioClip when the game object receives the indicated event notification.
	/// </summary>

	public class ButtonSound : UIPlaySound
	{
		public SoundType defaultSound = SoundType.None;

		AudioClip clip
		{
			get
			{
                // A sound type other than None takes precedence over the inherited audioClip, and
                // that clip is looked up from SoundsManager again on every play.
                if (defaultSound != SoundType.None)
                    return SoundsManager.Instance.GetAudioClip(defaultSound, false);

                return audioClip;
			}
		}

		void OnHover (bool isOver)
		{
			if (enabled)
			{
				if (isOver && trigger == Trigger.OnMouseOver ||
					!isOver && trigger == Trigger.OnMouseOut)
				{
					AudioManager.Instance.PlaySound(clip);
				}
			}
		}

		void OnPress (bool isPressed)
		{
			if (enabled)
			{
				if (isPressed && trigger == Trigger.OnPress ||
					!isPressed && trigger == Trigger.OnRelease)
				{
                    AudioManager.Instance.PlaySound(clip);
				}
			}
		}

		void OnClick ()
		{
			if (enabled && trigger == Trigger.OnClick)
			{
                AudioManager.Instance.PlaySound(clip);
			}
		}
	}
}
