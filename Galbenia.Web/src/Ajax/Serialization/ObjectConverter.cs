using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Galbenia.Web.Ajax.Serialization
{
	/// <summary>
	/// Turns the values JavaScriptSerializer.DeserializeObject reads (HashObject, object[], strings,
	/// numbers, bools, dates) into a given .NET type: objects into classes by member name
	/// (ignoring case), arrays into arrays and lists, text into enums, dates, Guids and numbers.
	/// </summary>
	public static class ObjectConverter
	{
		/// <summary>
		/// path names the value in error messages, for example "order.Items".
		/// </summary>
		public static object ConvertObjectToType(object o, Type type, JavaScriptSerializer serializer, string path)
		{
			// With no type, object, or a value that already fits, the value is returned as is,
			// without a copy.
			if (type == null || type == typeof(object) || (o != null && type.IsInstanceOfType(o)))
			{
				return o;
			}
			Type nullableType = Nullable.GetUnderlyingType(type);
			// For Nullable targets an empty string counts as null: "" into int? gives null, while
			// "" into int goes to the converter and fails.
			if (o == null || (nullableType != null && "".Equals(o)))
			{
				if (type.IsValueType && nullableType == null)
				{
					throw new InvalidOperationException(string.Format("“{0}”不能为空，要求类型 {1}", path, type.FullName));
				}
				return null;
			}
			type = nullableType ?? type;
			try
			{
				if (o is IDictionary<string, object>)
				{
					return ConvertDictionary((IDictionary<string, object>)o, type, serializer, path);
				}
				if (o is IList && !(o is string))
				{
					return ConvertList((IList)o, type, serializer, path);
				}
				if (o is string)
				{
					// Strings are parsed with the invariant culture, so "1.5" becomes a decimal
					// the same way on every server. This covers enum names, Guids, dates and
					// numbers.
					return TypeDescriptor.GetConverter(type).ConvertFromInvariantString((string)o);
				}
				if (type.IsEnum)
				{
					// Numbers become enum values as they are, with no check that the value is
					// defined.
					return Enum.ToObject(type, o);
				}
				return Convert.ChangeType(o, type, CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				// Errors already raised for nested members are rethrown unchanged, so the
				// innermost path stays in the message.
				if (ex is InvalidOperationException)
				{
					throw;
				}
				throw new InvalidOperationException(string.Format("“{0}”的值不能转换为类型 {1}：{2}", path, type.FullName, ex.Message), ex);
			}
		}

		private static object ConvertDictionary(IDictionary<string, object> dict, Type type, JavaScriptSerializer serializer, string path)
		{
			Type[] dictionaryTypes = GetGenericArguments(type, typeof(IDictionary<,>));
			if (dictionaryTypes != null || typeof(IDictionary).IsAssignableFrom(type))
			{
				Type valueType = dictionaryTypes == null ? typeof(object) : dictionaryTypes[1];
				// Interface targets get a Dictionary<string, T>. Other targets need a constructor
				// without parameters, which may be non-public.
				object result = type.IsInterface
					? Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(string), valueType))
					: Activator.CreateInstance(type, true);
				foreach (KeyValuePair<string, object> pair in dict)
				{
					object value = ConvertObjectToType(pair.Value, valueType, serializer, JoinPath(path, pair.Key));
					if (result is IDictionary)
					{
						((IDictionary)result)[pair.Key] = value;
					}
					else
					{
						((IDictionary<string, object>)result)[pair.Key] = value;
					}
				}
				return result;
			}

			object target = Activator.CreateInstance(type, true);
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
			// Unknown keys are ignored. A property is tried before a field, and read-only
			// properties, indexers and readonly fields are skipped.
			foreach (KeyValuePair<string, object> pair in dict)
			{
				string memberPath = JoinPath(path, pair.Key);
				PropertyInfo property = type.GetProperty(pair.Key, flags);
				if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0)
				{
					property.SetValue(target, ConvertObjectToType(pair.Value, property.PropertyType, serializer, memberPath), null);
					continue;
				}
				FieldInfo field = type.GetField(pair.Key, flags);
				if (field != null && !field.IsInitOnly)
				{
					field.SetValue(target, ConvertObjectToType(pair.Value, field.FieldType, serializer, memberPath));
				}
			}
			return target;
		}

		private static object ConvertList(IList list, Type type, JavaScriptSerializer serializer, string path)
		{
			Type elementType = type.IsArray ? type.GetElementType() : null;
			if (elementType == null)
			{
				Type[] enumerableTypes = GetGenericArguments(type, typeof(IEnumerable<>));
				elementType = enumerableTypes == null ? typeof(object) : enumerableTypes[0];
			}
			// Arrays are filled through a List<T> and then copied into the array.
			IList items = type.IsArray || type.IsInterface
				? (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType))
				: (IList)Activator.CreateInstance(type, true);
			for (int i = 0; i < list.Count; i++)
			{
				// The path gains the element index, as in "order.Items[2].Price".
				items.Add(ConvertObjectToType(list[i], elementType, serializer, path + "[" + i + "]"));
			}
			if (!type.IsArray)
			{
				return items;
			}
			Array array = Array.CreateInstance(elementType, items.Count);
			items.CopyTo(array, 0);
			return array;
		}

		private static string JoinPath(string path, string name)
		{
			return string.IsNullOrEmpty(path) ? name : path + "." + name;
		}

		/// <summary>
		/// The type arguments of the generic interface the type is or implements, or null.
		/// </summary>
		private static Type[] GetGenericArguments(Type type, Type genericInterface)
		{
			if (type.IsGenericType && type.GetGenericTypeDefinition() == genericInterface)
			{
				return type.GetGenericArguments();
			}
			foreach (Type item in type.GetInterfaces())
			{
				if (item.IsGenericType && item.GetGenericTypeDefinition() == genericInterface)
				{
					return item.GetGenericArguments();
				}
			}
			return null;
		}
	}
}
