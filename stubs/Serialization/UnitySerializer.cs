// Stands in for the UnitySerializer plug-in, handing on to Newtonsoft.Json: every field is written,
// private ones too, except those marked DoNotSerialize and delegates (event subscribers), with the
// types and shared references kept so object graphs come back as they were.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// Marks a class whose fields, private ones too, are all saved.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
public class SerializeAllAttribute : Attribute
{
}

/// <summary>
/// Keeps a field, or an event's subscribers, out of the saved data.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Event)]
public class DoNotSerializeAttribute : Attribute
{
}

namespace Serialization
{
	public static class UnitySerializer
	{
		private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldsResolver(),
			TypeNameHandling = TypeNameHandling.Auto,
			PreserveReferencesHandling = PreserveReferencesHandling.Objects,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
		};

		public static byte[] Serialize(object item)
		{
			return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(item, typeof(object), Settings));
		}

		public static T Deserialize<T>(byte[] data)
		{
			return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data), Settings);
		}

		private class FieldsResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> fields = new List<MemberInfo>();
				// An event's subscribers live in a delegate field, so skipping delegates skips them.
				for (Type type = objectType; type != null && type != typeof(object); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!field.IsDefined(typeof(DoNotSerializeAttribute)) && !typeof(Delegate).IsAssignableFrom(field.FieldType))
							fields.Add(field);
					}
				}
				return fields;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.PropertyName = member.DeclaringType.Name + "." + member.Name;
				property.Readable = true;
				property.Writable = true;
				return property;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract contract = base.CreateObjectContract(objectType);
				if (contract.DefaultCreator == null && !objectType.IsAbstract)
					contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
				return contract;
			}
		}
	}
}
