/*
 * Pairs a value with its position in a sequence. IsFirst holds only for index zero.
 */
namespace GameLogic
{
	public struct ObjectIndexPair<T>
	{
		public readonly T Object;
		public readonly int Index;

		public ObjectIndexPair(T obj, int index)
		{
			Object = obj;
			Index = index;
		}

		public bool IsFirst => Index == 0;
	}
}
