/*
 * Returns list items in order. A looped stream wraps to the start; a non-looped one reports Ended
 * and throws after its last item.
 */
using System.Linq;

namespace GameLogic
{
	using System;
	using System.Collections.Generic;

	public class LoopedStream<T> : IStream<T>
	{
		private readonly List<T> List;

		private readonly bool Looped;

		private int Index;

		public bool Empty;

		public LoopedStream(List<T> list, bool looped)
		{
			// Empty is fixed here, while later items added to the list still appear in Get.
			Empty = !list.Any();
			Looped = looped;
			List = list;
		}

		public bool Ended
		{
			get
			{
				return Index >= List.Count && Looped == false;
			}
		}

		public T Get()
		{
			if (Index >= List.Count)
			{
				if (Looped == false)
				{
					throw new Exception("Looped == false");
				}
				Index = 0;
			}
			T t = List[Index];
			Index++;
			return t;
		}
	}
}
