using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using Newtonsoft.Json.Linq;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// Dictionary-backed IHashObject. Names are case-sensitive.
	/// </summary>
	[Serializable]
	public class HashObject : Dictionary<string, object>, IHashObject
	{
		public HashObject()
		{
		}

		public HashObject(IDictionary<string, object> dictionary)
			: base(dictionary)
		{
		}

		/// <summary>
		/// Pairs names[i] with values[i]; a later repeat of a name replaces the earlier value.
		/// </summary>
		public HashObject(string[] names, object[] values)
		{
			if (names == null)
				throw new ArgumentNullException("names");
			if (values == null)
				throw new ArgumentNullException("values");
			if (names.Length != values.Length)
				throw new ArgumentException("名称与值的个数不一致", "values");
			for (int i = 0; i < names.Length; i++)
				this[names[i]] = values[i];
		}

		protected HashObject(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public T GetValue<T>(string name)
		{
			return GetValue(name, default(T));
		}

		/// <summary>
		/// DBNull counts as null. A stored value of another type is converted: enums from their
		/// name or number, dictionaries to HashObject, lists to arrays, IConvertible values with
		/// the invariant culture, and other objects through their JSON form.
		/// </summary>
		public T GetValue<T>(string name, T defaultValue)
		{
			object value;
			if (!TryGetValue(name, out value) || value == null || value == DBNull.Value)
				return defaultValue;
			return (T)ConvertValue(value, typeof(T));
		}

		public IHashObject Clone()
		{
			return new HashObject(this);
		}

		public void CopyTo(IHashObject target)
		{
			if (target == null)
				throw new ArgumentNullException("target");
			foreach (KeyValuePair<string, object> kv in this)
				target[kv.Key] = kv.Value;
		}

		internal static object ConvertValue(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			Type targetType = Nullable.GetUnderlyingType(type) ?? type;
			if (targetType.IsInstanceOfType(value))
				return value;
			if (targetType.IsEnum)
			{
				if (value is string)
					return Enum.Parse(targetType, (string)value, true);
				return Enum.ToObject(targetType, value);
			}
			if (value is IDictionary<string, object> && targetType.IsAssignableFrom(typeof(HashObject)))
				return new HashObject((IDictionary<string, object>)value);
			if (targetType.IsArray && value is IEnumerable && !(value is string))
			{
				Type elementType = targetType.GetElementType();
				List<object> items = new List<object>();
				foreach (object item in (IEnumerable)value)
					items.Add(ConvertValue(item, elementType));
				Array array = Array.CreateInstance(elementType, items.Count);
				for (int i = 0; i < items.Count; i++)
					array.SetValue(items[i], i);
				return array;
			}
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(targetType))
				return Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
			return JToken.FromObject(value).ToObject(targetType);
		}
	}
}
