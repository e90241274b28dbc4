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

	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	/// <summary>Adds the script and, as its scene would, a new object for each serialized reference.</summary>
	protected static Component Build(GameObject go, Type type)
	{
		Component c = go.AddComponent(type);
		for (Type t = type; (t.Namespace ?? "").StartsWith("Tortavel"); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(Fields))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType))
					f.SetValue(c, Make(f.FieldType, f.Name));
		return c;
	}

	static object Make(Type type, string name)
	{
		if (type.IsArray)
		{
			Array items = Array.CreateInstance(type.GetElementType(), 4);
			for (int i = 0; i < items.Length; i++)
				items.SetValue(Make(type.GetElementType(), name + i), i);
			return items;
		}
		GameObject go = new GameObject(name);
		return type == typeof(GameObject) ? go : type == typeof(Transform) ? go.transform : Build(go, type);
	}

	/// <summary>A field of the object or of its base classes, private or not.</summary>
	protected static T Get<T>(object target, string name)
	{
		return (T)FieldOf(target, name).GetValue(target);
	}

	/// <summary>Sets a serialized field, as the scene does.</summary>
	protected static void Set(object target, string name, object value)
	{
		FieldOf(target, name).SetValue(target, value);
	}

	static FieldInfo FieldOf(object target, string name)
	{
		for (Type t = target.GetType(); ; t = t.BaseType)
			if (t.GetField(name, Fields) is FieldInfo f)
				return f;
	}

	/// <summary>Creates a game object holding a new T, as a scene would.</summary>
	protected static T Create<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}
}
