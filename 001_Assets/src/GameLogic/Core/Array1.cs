/*
 * Stores values in a flat array whose slots are addressed by Index1 values offset by the set's
 * StartIndex. Get and Set pass each index through SetInfo.GetInternalIndex, which subtracts
 * StartIndex and throws outside 0..Count-1. Enumeration yields values from the lowest index up.
 */
using System.Collections;
using System.Collections.Generic;
using Utils;

namespace GameLogic {
	/// <summary> Обычный массив, индексированный с указанным StartIndex </summary>
	public struct Array1<TSetInfo, TValue> : IArray<Index1<TSetInfo>, TValue>, IEnumerable<TValue> where TSetInfo : SetInfo1<TSetInfo> {
		public readonly TSetInfo SetInfo;
		readonly TValue[] Array;

		public Array1(TSetInfo setInfo) {
			SetInfo = setInfo;
			Array = new TValue[SetInfo.Count];
		}

		/// <summary>
		/// The given array is used as is; its length is not checked against SetInfo.Count.
		/// </summary>
		public Array1(TSetInfo setInfo, TValue[] array) {
			SetInfo = setInfo;
			Array = array;
		}

		public TValue this[Index1<TSetInfo> key] {
			get { return Get(key); }
			set { Set(key, value); }
		}

		[JetBrains.Annotations.Pure]
		public TValue Get(Index1<TSetInfo> index1) { return Array[SetInfo.GetInternalIndex(index1)]; }

		public void Set(Index1<TSetInfo> index1, TValue value) { Array[SetInfo.GetInternalIndex(index1)] = value; }

		public IEnumerable<Index1<TSetInfo>> TraverseIndex() { return SetInfo; }


		public IEnumerator<TValue> GetEnumerator() { foreach(var index in SetInfo) yield return Get(index); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}
