/*
 * Holds one purchasable hint's id, name and price, and derives the hint's type from its name.
 */
using UnityEngine;

namespace Tortavel.Kubiko.Data.GameData.Models
{
	public class HintData : BaseModelData
	{
		private string _name;
		private HintType _type;
		private int _price;
		
		public HintData(int id, bool enabled, string name, int price) : base(id, enabled)
		{
			_name = name;
			_price = price;

			// Every name, including unknown ones, maps to Simple.
			switch (_name) {
			case "simple":
				_type = HintType.Simple;
				break;
			default:
				_type = HintType.Simple;
				break;
			}
		}
		
		public string name{ get { return _name; }}
		public int price{ get { return _price; }}
		public HintType type{ get { return _type; }}
	}
}
