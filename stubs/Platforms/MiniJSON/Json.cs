// Stands in for MiniJSON's Json, handing on to System.Text.Json (objects as Dictionary<string, object>, arrays as List<object>, integers as long)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			using (var document = JsonDocument.Parse(json))
			{
				return Read(document.RootElement);
			}
		}

		static object Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					var dictionary = new Dictionary<string, object>();
					foreach (var property in element.EnumerateObject())
					{
						dictionary[property.Name] = Read(property.Value);
					}
					return dictionary;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (var item in element.EnumerateArray())
					{
						list.Add(Read(item));
					}
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long number;
					return element.TryGetInt64(out number) ? number : (object)element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
			}
			return null;
		}

		public static string Serialize(object obj)
		{
			var stream = new MemoryStream();
			using (var writer = new Utf8JsonWriter(stream))
			{
				Write(writer, obj);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		static void Write(Utf8JsonWriter writer, object value)
		{
			switch (Convert.GetTypeCode(value))
			{
				case TypeCode.Empty:
					writer.WriteNullValue();
					return;
				case TypeCode.Boolean:
					writer.WriteBooleanValue((bool)value);
					return;
				case TypeCode.Single:
					writer.WriteNumberValue((float)value);
					return;
				case TypeCode.Double:
					writer.WriteNumberValue((double)value);
					return;
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Decimal:
					writer.WriteNumberValue(Convert.ToDecimal(value));
					return;
			}
			var dictionary = value as IDictionary;
			var list = value as IList;
			if (dictionary != null)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in dictionary)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (list != null)
			{
				writer.WriteStartArray();
				foreach (var item in list)
				{
					Write(writer, item);
				}
				writer.WriteEndArray();
			}
			else
			{
				writer.WriteStringValue(value.ToString());
			}
		}
	}
}
