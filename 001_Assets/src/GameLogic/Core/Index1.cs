/*
 * Defines typed integer indices and the offsets between them. Index1 and Index2 wrap one or two
 * ints, and their type parameter only keeps indices of different sets apart at compile time.
 * IndexDelta1 and IndexDelta2 hold differences: Minus turns two indices into a delta, and Plus
 * applies a delta back. Both index types write their ints into a MiniJSON dictionary under fixed
 * keys and read them back. Index1 is fully ordered, while Index2 only reports equality.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using Utils;

namespace GameLogic {
	/// <summary>
	/// Ordering and equality compare only the raw Value; T plays no part at runtime.
	/// </summary>
	[Serializable]
	public struct Index1<T> : ICompare<Index1<T>>, ISerializable, IDeserializable {
		const string ValueParam = "Value";
		int ValueProp;

		public Index1(int value) { ValueProp = value; }

		public int Value {
			get { return ValueProp; }
			set { ValueProp = value; }
		}

		public CompareResult Compare(Index1<T> other) {
			if(ValueProp == other.ValueProp) return CompareResult.Equal;
			if(ValueProp < other.ValueProp) return CompareResult.FirstLess;
			return CompareResult.FirstGreater;
		}

		public override string ToString() { return Value.ToString(); }

		public static bool operator !=(Index1<T> x, Index1<T> y) { return CompareHelper.NotEqual(x, y); }

		public static bool operator ==(Index1<T> x, Index1<T> y) { return CompareHelper.IsEqual(x, y); }

		public static bool operator <=(Index1<T> x, Index1<T> y) { return CompareHelper.LessOrEqual(x, y); }

		public static bool operator >=(Index1<T> x, Index1<T> y) { return CompareHelper.GreaterOrEqual(x, y); }

		public static bool operator <(Index1<T> x, Index1<T> y) { return CompareHelper.Less(x, y); }

		public static bool operator >(Index1<T> x, Index1<T> y) { return CompareHelper.Greater(x, y); }

		/// <summary>
		/// The delta is this minus i2, e.g. 5 minus 3 gives 2, and Plus of that delta on 3 gives 5
		/// again.
		/// </summary>
		public IndexDelta1<T> Minus(Index1<T> i2) { return new IndexDelta1<T>(ValueProp - i2.Value); }

		public Index1<T> Plus(IndexDelta1<T> i2) { return new Index1<T>(ValueProp + i2.Value); }

		public Index1<T> Plus(int value) { return new Index1<T>(ValueProp + value); }

		/// <summary>
		/// Reads an index from a MiniJSON value through ConvertInt. The static Serialize below
		/// writes the bare int, unlike the instance Serialize, which puts it in a dictionary under
		/// the key Value.
		/// </summary>
		public static Index1<T> Convert(object obj) { return new Index1<T>(MiniJsonHelper.ConvertInt(obj)); }

		public static int Serialize(Index1<T> index) { return index.Value; }

		/// <summary> Заполняет словарь, из которого MiniJson формирует строку </summary>
		public void Serialize(Dictionary<string, object> dict) { dict.Add(ValueParam, ValueProp); }

		/// <summary> Формирует данные МиниДжсон в объект класса </summary>
		public void Deserialize(Dictionary<string, object> dict) { dict.Deserialize(ref ValueProp, ValueParam, MiniJsonHelper.ConvertInt); }

		/// <summary> Вернуть новый индекс, с другим типом. Нужно для преобразования таблиц. </summary>
		public Index1<T2> ToOtherIndex<T2>() { return new Index1<T2>(Value); }
	}


	/// <summary>
	/// Row and Column are aliases of Value1 and Value2, so both pairs read and write the same two
	/// fields.
	/// </summary>
	[Serializable]
	public struct Index2<T> : ICompare<Index2<T>>, ISerializable, IDeserializable {
		const string Value1Param = "Value1";
		const string Value2Param = "Value2";
		int ValueProp1;
		int ValueProp2;

		public Index2(int value1, int value2) {
			ValueProp1 = value1;
			ValueProp2 = value2;
		}

		public int Value1 {
			get { return ValueProp1; }
			set { ValueProp1 = value; }
		}

		public int Value2 {
			get { return ValueProp2; }
			set { ValueProp2 = value; }
		}

		public int Row {
			get { return ValueProp1; }
			set { ValueProp1 = value; }
		}

		public int Column {
			get { return ValueProp2; }
			set { ValueProp2 = value; }
		}

		/// <summary>
		/// Two positions are Equal only when both coordinates match. Any other pair is
		/// NotComparable, so Index2 has no order and defines only == and !=.
		/// </summary>
		public CompareResult Compare(Index2<T> other) {
			if(Value1 == other.Value1 && Value2 == other.Value2) return CompareResult.Equal;
			return CompareResult.NotComparable;
		}

		public override string ToString() { return $"[{Value1}, {Value2}]"; }

		/// <summary> Заполняет словарь, из которого MiniJson формирует строку </summary>
		public void Serialize(Dictionary<string, object> dict) {
			// Dictionary.Add throws if the key is already present, so one dictionary can hold only
			// one Index2 under these keys.
			dict.Add(Value1Param, ValueProp1);
			dict.Add(Value2Param, ValueProp2);
		}

		/// <summary> Формирует данные МиниДжсон в объект класса </summary>
		public void Deserialize(Dictionary<string, object> dict) {
			dict.Deserialize(ref ValueProp1, Value1Param, MiniJsonHelper.ConvertInt);
			dict.Deserialize(ref ValueProp2, Value2Param, MiniJsonHelper.ConvertInt);
		}

		/// <summary> Вернуть новый индекс, с другим типом. Нужно для преобразования таблиц. </summary>
		public Index2<T2> ToOtherIndex<T2>() { return new Index2<T2>(Value1, Value2); }

		/// <summary> Вычитает один индекс из другого </summary>
		public IndexDelta2<T> Minus(Index2<T> i2) { return new IndexDelta2<T>(ValueProp1 - i2.Value1, ValueProp2 - i2.Value2); }

		/// <summary> Прибавляет один индекс из другого </summary>
		public Index2<T> Plus(IndexDelta2<T> i2) { return new Index2<T>(ValueProp1 + i2.Value1, ValueProp2 + i2.Value2); }

		public static bool operator !=(Index2<T> x, Index2<T> y) { return CompareHelper.NotEqual(x, y); }

		public static bool operator ==(Index2<T> x, Index2<T> y) { return CompareHelper.IsEqual(x, y); }
	}


	/// <summary>
	/// A signed step along one set; Invert negates it, and Zero is true only for 0.
	/// </summary>
	public struct IndexDelta1<T> {
		int ValueProp;

		public IndexDelta1(int value) { ValueProp = value; }

		public int Value {
			get { return ValueProp; }
			set { ValueProp = value; }
		}

		public bool Zero() { return Value == 0; }

		public IndexDelta1<T> Invert() { return new IndexDelta1<T>(-ValueProp); }
	}


	/// <summary>
	/// A signed step on a grid; Zero is true only when both parts are 0, so (-1, 0) is not zero.
	/// </summary>
	public struct IndexDelta2<T> {
		int ValueProp1, ValueProp2;

		public IndexDelta2(int value1, int value2) {
			ValueProp1 = value1;
			ValueProp2 = value2;
		}

		public int Value1 {
			get { return ValueProp1; }
			set { ValueProp1 = value; }
		}

		public int Value2 {
			get { return ValueProp2; }
			set { ValueProp2 = value; }
		}

		public int Row {
			get { return ValueProp1; }
			set { ValueProp1 = value; }
		}

		public int Column {
			get { return ValueProp2; }
			set { ValueProp2 = value; }
		}

		public bool Zero() { return Value1 == 0 && Value2 == 0; }
	}
}
