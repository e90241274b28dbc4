using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Tortavel.ToolKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts every test from a new run of the game: the stand-in engine is reset, the save folder is
/// a new temporary one, and the game's singletons (their own, or held by a generic base such as
/// SimpleSingleton), static events and static collections are cleared, as they are when the game
/// process starts.
/// </summary>
public abstract class TestHost
{
	protected TestHost()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory("game-test-").FullName;

		Assembly game = typeof(SimpleSingleton<>).Assembly;
		foreach (Type type in game.GetTypes())
		{
			if (type.ContainsGenericParameters || type.Namespace == "UnityEngine")
				continue;
			for (Type t = type.BaseType; t != null; t = t.BaseType)
				if (t.IsGenericType && t.Assembly == game)
					foreach (FieldInfo field in t.GetFields(BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
						if (field.FieldType == type)
							field.SetValue(null, null);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
			{
				if (field.IsLiteral || field.IsInitOnly)
					continue;
				if (field.FieldType == type || typeof(Delegate).IsAssignableFrom(field.FieldType))
					field.SetValue(null, null);
				else if (field.GetValue(null) is IDictionary dictionary)
					dictionary.Clear();
				else if (field.GetValue(null) is IList list && !list.IsFixedSize)
					list.Clear();
			}
		}
	}

	/// <summary>Creates a game object holding a new T, as a scene would.</summary>
	protected static T Create<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}
}
