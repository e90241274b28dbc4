/*
 * Creates one shared T lazily on the first Instance read. Activator is called with nonPublic true,
 * so T's parameterless constructor may be private.
 */
using System;

namespace Tortavel.ToolKit
{
	public class SimpleSingleton<T> where T:class
	{
		static T _instance;

		public SimpleSingleton() {}

		public static T Instance
		{
			get 
			{ 
				if (_instance == null)
				{
					CreateInstance();
				}

				return _instance;
			}
		}

		static void CreateInstance()
		{
			if( _instance == null )
			{
				Type instanceType = typeof( T );
				_instance = (T)Activator.CreateInstance( instanceType, true );
			}
		}

	}
}
