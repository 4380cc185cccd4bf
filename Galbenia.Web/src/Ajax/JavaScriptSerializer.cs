using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Galbenia.Web.Ajax.Serialization;
using Galbenia.Web.Script;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Galbenia.Web.Ajax
{
	/// <summary>
	/// JSON of the web services and pages, written and read by Newtonsoft.Json. Reading gives
	/// HashObject for objects, object[] for arrays, int (or long) and decimal for numbers, and
	/// DateTime for "\/Date(ms)\/" strings. Writing skips members marked ScriptIgnore.
	/// </summary>
	public class JavaScriptSerializer
	{
		/// <summary>
		/// JSON writes dates as ISO 8601 text; Silverlight writes them as "\/Date(ms)\/" (UTC
		/// milliseconds), the form the Ajax and Silverlight clients read back as dates.
		/// </summary>
		public enum SerializationFormat
		{
			JSON,
			Silverlight
		}

		private static readonly Regex dateRegex = new Regex(@"^/Date\((-?\d+)(?:[+-]\d{4})?\)/$", RegexOptions.Compiled);
		private static readonly JsonSerializer[] serializers =
		{
			CreateJsonSerializer(DateFormatHandling.IsoDateFormat, DateTimeZoneHandling.RoundtripKind),
			CreateJsonSerializer(DateFormatHandling.MicrosoftDateFormat, DateTimeZoneHandling.Utc)
		};

		public static JavaScriptSerializer CreateInstance()
		{
			return new JavaScriptSerializer();
		}

		/// <summary>
		/// JSON text in the JSON format, as written to the error answers and the config files.
		/// </summary>
		public static string SerializeInternal(object obj)
		{
			return CreateInstance().Serialize(obj, SerializationFormat.JSON);
		}

		public string Serialize(object obj)
		{
			return Serialize(obj, SerializationFormat.Silverlight);
		}

		public void Serialize(object obj, StringBuilder output)
		{
			output.Append(Serialize(obj));
		}

		public string Serialize(object obj, SerializationFormat format)
		{
			StringWriter writer = new StringWriter(CultureInfo.InvariantCulture);
			serializers[(int)format].Serialize(writer, obj);
			return writer.ToString();
		}

		public object DeserializeObject(string input)
		{
			using (JsonTextReader reader = new JsonTextReader(new StringReader(input)))
			{
				reader.DateParseHandling = DateParseHandling.None;
				reader.FloatParseHandling = FloatParseHandling.Decimal;
				return ToObject(JToken.ReadFrom(reader));
			}
		}

		public T Deserialize<T>(string input)
		{
			return (T)ObjectConverter.ConvertObjectToType(DeserializeObject(input), typeof(T), this, "");
		}

		private static object ToObject(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					HashObject hash = new HashObject();
					foreach (JProperty property in ((JObject)token).Properties())
					{
						hash[property.Name] = ToObject(property.Value);
					}
					return hash;
				case JTokenType.Array:
					JArray array = (JArray)token;
					object[] items = new object[array.Count];
					for (int i = 0; i < items.Length; i++)
					{
						items[i] = ToObject(array[i]);
					}
					return items;
				case JTokenType.Integer:
					object number = ((JValue)token).Value;
					if (number is long && (long)number >= int.MinValue && (long)number <= int.MaxValue)
					{
						return (int)(long)number;
					}
					return number;
				case JTokenType.String:
					string text = (string)((JValue)token).Value;
					Match match = dateRegex.Match(text);
					if (match.Success)
					{
						return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(long.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture)).ToLocalTime();
					}
					return text;
				default:
					return ((JValue)token).Value;
			}
		}

		private static JsonSerializer CreateJsonSerializer(DateFormatHandling dateFormat, DateTimeZoneHandling timeZone)
		{
			JsonSerializer serializer = new JsonSerializer();
			serializer.ContractResolver = new ScriptContractResolver();
			serializer.DateFormatHandling = dateFormat;
			serializer.DateTimeZoneHandling = timeZone;
			return serializer;
		}

		private sealed class ScriptContractResolver : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				if (member.IsDefined(typeof(ScriptIgnoreAttribute), true))
				{
					property.Ignored = true;
				}
				return property;
			}
		}
	}
}
