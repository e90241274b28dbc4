namespace Tortavel.Kubiko.Data.GameData.Models
{
	/// <summary>
	/// Catalogue entry that also keeps its position in the list it belongs to.
	/// </summary>
	public class OrderedModelData : BaseModelData
	{
		private int _position;

		public OrderedModelData(int id, bool enabled, int position) : base(id, enabled)
		{
			_position = position;
		}

		public int position{ get { return _position; }}
	}
}
