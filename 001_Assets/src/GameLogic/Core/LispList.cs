/*
 * Wraps a List<T> and a start index as a cheap view, so head, tail and sublist steps build new
 * views over the same list instead of copying elements. A view is nil once its index reaches the
 * list's count, and enumeration yields the elements from the index to the end.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Utils;

namespace GameLogic
{
	public struct LispList<T> : IEnumerable<T>
	{
		private readonly List<T> List;

		private readonly int Index;

		/// <summary>
		/// ToList copies the input once, and every view derived from this one then shares that
		/// copy.
		/// </summary>
		public LispList(IEnumerable<T> list) : this(list.ToList(), 0) { }

		public LispList(List<T> list, int index)
		{
			this.List = list;
			this.Index = index;
		}

		public LispList<T> GetSublist(int offset = 0)
		{
			return new LispList<T>(this.List, this.Index + offset);
		}

		public LispList<T> FindSublist(T t)
		{
			foreach (var i in Enumerable.Range(this.Index, this.List.Count - this.Index))
			{
				if (this.List[i].Equals(t))
				{
					return new LispList<T>(this.List, i);
				}
			}
			throw new System.Exception();
		}

		public LispList<T> GetTail(int offset = 0)
		{
			// Skips offset + 1 elements: on a view of [a, b, c] at index 0, GetTail() gives [b, c]
			// and GetTail(1) gives [c].
			return new LispList<T>(this.List, this.Index + offset + 1);
		}

		public T GetHead(int offset = 0)
		{
			return this.List[this.Index + offset];
		}

		public bool IsNil()
		{
			return this.Index >= this.List.Count;
		}

		public IEnumerable<LispList<T>> TraverseSublist()
		{
			if (this.List.Count - this.Index > 0)
			{
				foreach (var i in Enumerable.Range(this.Index, this.List.Count - this.Index))
				{
					yield return new LispList<T>(this.List, i);
				}
			}
		}

		public int GetLength()
		{
			return this.List.Count - this.Index;
		}

		public IEnumerator<T> GetEnumerator()
		{
			foreach (var i in Enumerable.Range(this.Index, System.Math.Max(0, this.List.Count - this.Index)))
			{
				yield return this.List[i];
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
