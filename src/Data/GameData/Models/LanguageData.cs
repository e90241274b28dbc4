/*
 * Holds one language entry's display name and code; the id, enabled flag and position go to
 * OrderedModelData.
 */
using UnityEngine;

namespace Tortavel.Kubiko.Data.GameData.Models
{
	public class LanguageData : OrderedModelData
	{
		private int _id;
		private bool _enabled;
		private string _name;
		private string _code;
		
		public LanguageData(int id, int position, bool enabled,string name, string code) : base(id, enabled, position)
		{
			_name = name;
			_code = code;
		}
		
		public string name{get{ return _name;} }
		public string code{get{ return _code;} }
	}
}
