using Tortavel.ToolKit;

namespace Tortavel.Kubiko
{
	/// <summary>
	/// Names of the MasterAudio sound groups the scripts play.
	/// </summary>
	public class AudioLibrary : SimpleSingleton<AudioLibrary>
	{
		public string SoundGUISwoosh
		{
			get { return "GUISwoosh"; }
		}
	}
}
