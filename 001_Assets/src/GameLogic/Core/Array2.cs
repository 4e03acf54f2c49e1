/*
 * Stores a rectangular grid addressed by Index2 values. Each coordinate is shifted by its own
 * dimension's StartIndex, through Info1 and Info2 of the set, before indexing the two-dimensional
 * array, and an out-of-range coordinate throws from GetInternalIndex. Enumeration goes row by row,
 * with Value1 outer and Value2 inner.
 */
using System.Collections;
using System.Collections.Generic;

namespace GameLogic {
	/// <summary> Обычный массив, индексированный с указанным StartIndex </summary>
	public struct Array2<TSetInfo, TValue> : IArray<Index2<TSetInfo>, TValue>, IEnumerable<TValue> where TSetInfo : SetInfo2<TSetInfo> {
		public readonly TSetInfo SetInfo;
		readonly TValue[,] Array;

		public Array2(TSetInfo setInfo) {
			SetInfo = setInfo;
			Array = new TValue[SetInfo.Count1, SetInfo.Count2];
		}

		public TValue this[Index2<TSetInfo> key] {
			get { return Get(key); }
			set { Set(key, value); }
		}

		[JetBrains.Annotations.Pure]
		public TValue Get(Index2<TSetInfo> index) { return Array[SetInfo.Info1.GetInternalIndex(index.Value1), SetInfo.Info2.GetInternalIndex(index.Value2)]; }

		public void Set(Index2<TSetInfo> index, TValue value) { Array[SetInfo.Info1.GetInternalIndex(index.Value1), SetInfo.Info2.GetInternalIndex(index.Value2)] = value; }

		[JetBrains.Annotations.Pure]
		public IEnumerable<Index2<TSetInfo>> TraverseIndex() { return SetInfo; }

		/// <summary>
		/// Lets callers test a position first, since Get or Set on an out-of-range position throws.
		/// </summary>
		public bool InRange(Index2<TSetInfo> index) { return SetInfo.InRange(index); }

		public IEnumerator<TValue> GetEnumerator() { foreach(var index in TraverseIndex()) yield return Get(index); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
