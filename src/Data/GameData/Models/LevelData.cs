namespace Tortavel.Kubiko.Data.GameData.Models
{
	/// <summary>
	/// One level of a pack. Of its puzzle settings the game's code reads none yet, so only the id,
	/// enabled flag and position are kept.
	/// </summary>
	public class LevelData : OrderedModelData
	{
		public LevelData(int id, int position, bool enabled, string file, string name, string format, string xGroups, string yGroups, string zGroups, int xRotations, int yRotations, int zRotations, float backgroundDistance, float cameraSize, float scale, string rotations, int randomRotations, int maxRotations, bool wikipedia, float dofFocusHeight, float dofFocusDistance, float dofAperture, string background, float cameraAngleX) : base(id, enabled, position)
		{
		}
	}
}
