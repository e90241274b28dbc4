namespace Tortavel.Kubiko.Gameplay.Data {
	/// <summary>
	/// The axis a slice of the cube turns about; its value is the index of the matching cell
	/// coordinate (x, y, z).
	/// </summary>
	public enum RotationAxis {
		X,
		Y,
		Z
	}
}
