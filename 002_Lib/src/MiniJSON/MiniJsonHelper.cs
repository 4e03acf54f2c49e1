/*
 * Converts MiniJSON parse results (objects as Dictionary<string, object>, arrays as List<object>)
 * into typed values and back. The Convert factories return converters that nest, with a list or
 * dictionary converter wrapping the converters of its elements. Deserialize feeds one optional key
 * through such a converter into a ref field, and Add writes one key through a serializer.
 */
namespace MiniJSON
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using GameLogic;

	public static class MiniJsonHelper
	{
		public static int ConvertInt(this object obj)
		{
			// Parsed numbers arrive as long or double. A double is rounded to even (2.5 gives 2),
			// null gives 0, and a value outside int range throws OverflowException.
			return Convert.ToInt32(obj, CultureInfo.InvariantCulture);
		}

		public static float ConvertFloat(object obj)
		{
			return Convert.ToSingle(obj, CultureInfo.InvariantCulture);
		}

		public static bool ConvertBool(object obj)
		{
			return Convert.ToBoolean(obj, CultureInfo.InvariantCulture);
		}

		public static string ConvertString(object obj)
		{
			return (string)obj;
		}

		public static Func<object, T> ConvertEnum<T>(Func<int, T> convert)
		{
			return obj => convert(ConvertInt(obj));
		}

		public static Func<object, List<T>> ConvertList<T>(Func<object, T> convert)
		{
			// A value that is not a List<object> throws InvalidCastException, and a JSON null
			// makes Select throw.
			return obj => ((List<object>)obj).Select(convert).ToList();
		}

		public static Func<object, Dictionary<TKey, TValue>> ConvertDictionary<TKey, TValue>(Func<object, TKey> convertKey, Func<object, TValue> convertValue)
		{
			// JSON keys are strings, and two keys that convert to the same TKey make ToDictionary
			// throw.
			return obj => ((Dictionary<string, object>)obj).ToDictionary(pair => convertKey(pair.Key), pair => convertValue(pair.Value));
		}

		public static T ConvertType<T>(object obj) where T : IDeserializable, new()
		{
			var value = new T();
			value.Deserialize((Dictionary<string, object>)obj);
			return value;
		}

		public static Dictionary<string, object> SerializeType<T>(T value) where T : ISerializable
		{
			var dict = new Dictionary<string, object>();
			value.Serialize(dict);
			return dict;
		}

		public static Func<List<T>, List<TResult>> SerializeList<T, TResult>(Func<T, TResult> serialize)
		{
			return list => list.Select(serialize).ToList();
		}

		public static void Deserialize<T>(this Dictionary<string, object> dict, ref T value, string param, Func<object, T> convert)
		{
			object obj;
			// An absent key leaves value as the caller set it, so defaults survive.
			if (dict.TryGetValue(param, out obj))
			{
				value = convert(obj);
			}
		}

		public static T Deserialize<T>(this string json, Func<object, T> convert)
		{
			return convert(Json.Deserialize(json));
		}

		public static void Add<T, TResult>(this Dictionary<string, object> dict, string param, T value, Func<T, TResult> serialize)
		{
			// Dictionary.Add throws on a repeated param.
			dict.Add(param, serialize(value));
		}

		public static string Serialize(ISerializable value)
		{
			return Json.Serialize(SerializeType(value));
		}
	}
}
