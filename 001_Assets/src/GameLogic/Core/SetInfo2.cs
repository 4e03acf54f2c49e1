using System;
using System.Collections;
using System.Collections.Generic;

namespace GameLogic {
	/// <summary>
	/// Класс, описывающий двумерное множество (от StartInteger1 до StartInteger1 + Count1; от StartInteger2 до StartInteger2 + Count2). Позволяет итерироваться по этому множеству.
	/// В программе общепринятыми являются методы с наследованным классом. Собственно такой класс и требуется в качестве аргумента.
	/// Для методов с наследованием, общепринято использовать тип Info.
	/// </summary>
	public class SetInfo2<TSelf> : IEnumerable<Index2<TSelf>> where TSelf : SetInfo2<TSelf> {
		public readonly SimpleSetInfo1 Info1;
		public readonly SimpleSetInfo1 Info2;

		public SetInfo2(int count1, int count2, int startIndex1 = 0, int startIndex2 = 0) {
			Info1 = new SimpleSetInfo1(count1, startIndex1);
			Info2 = new SimpleSetInfo1(count2, startIndex2);
		}

		public int RowCount { get { return Info1.Count; } }

		public int ColumnCount { get { return Info2.Count; } }

		public int Count1 { get { return Info1.Count; } }

		public int Count2 { get { return Info2.Count; } }

		/// <summary>
		/// Number of cells, for example counts 3 and 4 give 12.
		/// </summary>
		public int Count { get { return Count1 * Count2; } }

		public int StartIndex1 { get { return Info1.StartIndex; } }

		public int StartIndex2 { get { return Info2.StartIndex; } }

		/// <summary>
		/// Always returns Nothing.
		/// </summary>
		public Maybe<Index2<TSelf>> GetIndexNullable() { return Maybe<Index2<TSelf>>.Nothing(); }

		public bool InRange(Index2<TSelf> index) { return Info1.InRange(index.Value1) && Info2.InRange(index.Value2); }

		/// <summary>
		/// Row-major order. For example, starts 1,1 and counts 2,2 give (1,1), (1,2), (2,1), (2,2).
		/// </summary>
		public IEnumerator<Index2<TSelf>> GetEnumerator() {
			foreach(var i1 in Info1)
				foreach(var i2 in Info2)
					yield return new Index2<TSelf>(i1.Value, i2.Value);
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		/// <summary>
		/// The upper bound of Random.Next is exclusive, so results stay in range; a count of 1
		/// always yields the start value.
		/// </summary>
		public Index2<TSelf> GetRandom(Random random) { return new Index2<TSelf>(random.Next(StartIndex1, StartIndex1 + Count1), random.Next(StartIndex2, StartIndex2 + Count2)); }
	}
}
