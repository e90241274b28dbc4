using System;
using Tortavel.Kubiko.Settings;

namespace Tortavel.Kubiko.Localisation
{
	/// <summary>
	/// A key that LocaliseLabel uses instead of its wordKey in one build type.
	/// </summary>
	[Serializable]
	public class BPLocaliseBuildTypeSpecificKey
	{
		public BuildType buildType;
		public string customKey;
	}
}
