using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Utils;

namespace GameLogic {
	/// <summary>
	/// Класс, описывающий одномерное множество (от StartInteger до StartInteger + Count). Позволяет итерироваться по этому множеству.
	/// В программе общепринятыми являются методы с наследованным классом. Собственно такой класс и требуется в качестве аргумента.
	/// Для методов крена наследования, общепринято использовать тип Info.
	/// </summary>
	public abstract class SetInfo1<TSelf> : IEnumerable<Index1<TSelf>> {
		/// <summary>
		/// Covers StartIndex to StartIndex + Count - 1. For example, Count 5 with StartIndex 10
		/// gives indices 10 to 14.
		/// </summary>
		public readonly int Count;
		public readonly int StartIndex;

		protected SetInfo1(int count, int startIndex = 0) {
			Count = count;
			StartIndex = startIndex;
		}

		public Index1<TSelf> MinIndex { get { return new Index1<TSelf>(StartIndex); } }

		/// <summary>
		/// If Count is 0, MaxIndex is StartIndex - 1, which is below MinIndex.
		/// </summary>
		public Index1<TSelf> MaxIndex { get { return new Index1<TSelf>(StartIndex + Count - 1); } }

		[System.Diagnostics.Contracts.Pure]
		public Index1<TSelf> FromInternalIndex(int internalIndex) { return new Index1<TSelf>(StartIndex + internalIndex); }

		[System.Diagnostics.Contracts.Pure]
		public int GetInternalIndex(Index1<TSelf> index) { return GetInternalIndex(index.Value); }

		[System.Diagnostics.Contracts.Pure]
		public int GetInternalIndex(int indexValue) {
			// With StartIndex 10 and Count 5, value 12 gives 2. Values 9 and 15 throw.
			var result = indexValue - StartIndex;
			if(result < 0) throw new Exception($"Given index less than zero. value = {result}");
			if(result >= Count) throw new Exception($"Given index more than array length. value = {result}, length = {Count}");
			return result;
		}

		/// <summary> Проверяет, содержится ли индекс в этом множенстве </summary>
		public bool InRange(Index1<TSelf> index) { return InRange(index.Value); }

		/// <summary> Проверяет, содержится ли индекс в этом множенстве </summary>
		public bool InRange(int indexValue) {
			var result = indexValue - StartIndex;
			return result >= 0 && result < Count;
		}

		/// <summary>
		/// Enumerable.Range throws on a negative Count. Because this is an iterator, it throws only
		/// when enumeration starts.
		/// </summary>
		public IEnumerator<Index1<TSelf>> GetEnumerator() { foreach(var i in Enumerable.Range(StartIndex, Count)) yield return new Index1<TSelf>(i); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		/// <summary>
		/// Wraps an index into the set. With StartIndex 10 and Count 5, index 16 becomes 10 +
		/// Mod(6, 5) = 11.
		/// </summary>
		public Index1<TSelf> Mod(Index1<TSelf> index) { return new Index1<TSelf>(StartIndex + Helper.Mod(index.Value - StartIndex, Count)); }

		/// <summary>
		/// Adding this delta to an index and applying Mod gives back the same index.
		/// </summary>
		public IndexDelta1<TSelf> GetPeriod() { return new IndexDelta1<TSelf>(Count); }
	}
}
