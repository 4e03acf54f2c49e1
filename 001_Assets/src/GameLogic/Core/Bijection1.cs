/*
 * Keeps a two-way mapping between two one-dimensional index sets as a pair of arrays: FrontMap
 * from the first set to the second, and BackMap the reverse. The constructor pairs the sets'
 * indices in ascending order. Set writes both arrays, so lookups in either direction agree for the
 * pairs it writes.
 */
using System;
using System.Collections.Generic;
using Utils;

namespace GameLogic {
	/// <summary>
	/// Помещает пару одномерных массивов TSetInfo1 и TSetInfo2, одинаковой длины. Устанавливает соответствие эдементов массивов, согласно порядку.
	/// </summary>
	[Serializable]
	public struct Bijection1<TSetInfo1, TSetInfo2> : IArray<Index1<TSetInfo1>, Index1<TSetInfo2>>, IBijection<Index1<TSetInfo1>, Index1<TSetInfo2>>, IBijection1<TSetInfo1, TSetInfo2>
		where TSetInfo1 : SetInfo1<TSetInfo1> where TSetInfo2 : SetInfo1<TSetInfo2> {
		public readonly TSetInfo1 SetInfo1Prop;
		public readonly TSetInfo2 SetInfo2Prop;
		Array1<TSetInfo1, Index1<TSetInfo2>> FrontMapProp;
		Array1<TSetInfo2, Index1<TSetInfo1>> BackMapProp;

		public Bijection1(TSetInfo1 setInfo1Prop, TSetInfo2 setInfo2Prop) {
			SetInfo1Prop = setInfo1Prop;
			SetInfo2Prop = setInfo2Prop;
			FrontMapProp = new Array1<TSetInfo1, Index1<TSetInfo2>>(setInfo1Prop);
			BackMapProp = new Array1<TSetInfo2, Index1<TSetInfo1>>(setInfo2Prop);
			// Pairs indices by position in each set's order; with start indices 0 and 2, index 0
			// maps to 2, 1 maps to 3, and so on, and BackMap gets the reverse of each pair.
			foreach(var pair in SetInfo1Prop.Zip(SetInfo2Prop)) {
				FrontMapProp[pair.First] = pair.Second;
				BackMapProp[pair.Second] = pair.First;
			}
		}

		public TSetInfo1 SetInfo1 { get { return SetInfo1Prop; } }
		public TSetInfo2 SetInfo2 { get { return SetInfo2Prop; } }
		public Array1<TSetInfo1, Index1<TSetInfo2>> FrontMap { get { return FrontMapProp; } }

		public Array1<TSetInfo2, Index1<TSetInfo1>> BackMap { get { return BackMapProp; } }

		public Index1<TSetInfo2> Get(Index1<TSetInfo1> index1) { return FrontMap.Get(index1); }

		/// <summary>
		/// Writes the pair into both maps, so that afterwards MapFront(index1) returns value and
		/// MapBack(value) returns index1.
		/// </summary>
		public void Set(Index1<TSetInfo1> index1, Index1<TSetInfo2> value) {
			FrontMapProp[index1] = value;
			BackMapProp[value] = index1;
		}

		public IEnumerable<Index1<TSetInfo1>> TraverseIndex() { return SetInfo1Prop; }

		public Index1<TSetInfo2> MapFront(Index1<TSetInfo1> i) { return FrontMapProp[i]; }

		public Index1<TSetInfo1> MapBack(Index1<TSetInfo2> i) { return BackMapProp[i]; }
	}
}
