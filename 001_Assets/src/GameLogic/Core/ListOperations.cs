/*
 * Two list operations that ignore their input: one yields a single fixed value, the other hands
 * back a stored list.
 */
using System.Collections.Generic;

namespace GameLogic
{
	public class ConstListOperation<TI, TS> : IListOperation<TI, TS>
	{
		readonly TS S;

		public ConstListOperation(TS s)
		{
			S = s;
		}

		public IEnumerable<TS> Traverse(TI i)
		{
			yield return S;
		}
	}

	public class CombinatoricListOperation<TI, TS> : IListOperation<TI, TS>
	{
		private readonly List<TS> SList;

		public CombinatoricListOperation(List<TS> sList)
		{
			SList = sList;
		}

		/// <summary>
		/// The stored list itself is returned for every input, so later changes to that list show
		/// up in every traversal.
		/// </summary>
		public IEnumerable<TS> Traverse(TI i)
		{
			return SList;
		}
	}
}
