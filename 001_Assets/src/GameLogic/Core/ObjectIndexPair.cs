using System;

namespace GameLogic {
	/// <summary>
	/// Пара индекс - значение. Используется в перечислениях массивов.
	/// </summary>
	[Serializable]
	public struct ObjectIndexPair<TIndex, TValue> {
		public readonly TValue Object;
		public readonly TIndex Index;

		/// <summary>
		/// The value comes first and the index second, the reverse of the type parameter order.
		/// </summary>
		public ObjectIndexPair(TValue obj, TIndex index) {
			Object = obj;
			Index = index;
		}
	}
}
