namespace Tortavel.Kubiko.Data.GameData.Models
{
	/// <summary>
	/// Base of every catalogue entry: its id and whether it is enabled.
	/// </summary>
	public class BaseModelData
	{
		private int _id;
		private bool _enabled;

		public BaseModelData(int id, bool enabled)
		{
			_id = id;
			_enabled = enabled;
		}

		public int id{ get { return _id; }}
		public bool enabled{ get { return _enabled; }}
	}
}
