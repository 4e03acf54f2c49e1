using System;
using System.Collections.Generic;
using System.Linq;
using Utils;

namespace GameLogic {
	/// <summary>
	/// Код, работающий с любыми массивами, унаследованными от IArray
	/// </summary>
	public static class ArrayHelper {
		/// <summary>
		/// Переставляет местами значения в массиве по двум индексам
		/// </summary>
		public static void Swap<T1, T2>(this IArray<T1, T2> array, T1 index1, T1 index2) {
			// Both values are read before either write, so swapping an index with itself leaves
			// the array unchanged.
			var object1 = array.Get(index1);
			var object2 = array.Get(index2);
			array.Set(index1, object2);
			array.Set(index2, object1);
		}

		public static IEnumerable<ObjectIndexPair<TIndex, TValue>> TraverseWithIndex<TIndex, TValue>(this IArray<TIndex, TValue> array) {
			foreach(var i in array.TraverseIndex()) yield return new ObjectIndexPair<TIndex, TValue>(array.Get(i), i);
		}

		public static IEnumerable<TValue> Traverse<TIndex, TValue>(this IArray<TIndex, TValue> array) {
			foreach(var i in array.TraverseIndex()) yield return array.Get(i);
		}

		/// <summary>
		/// Ищет индекс в массиве, значение которого - первое, удовлетворящее предикату
		/// </summary>
		public static Maybe<TIndex> FindIndex<TIndex, TValue>(this IArray<TIndex, TValue> array, Predicate<TValue> predicate) {
			// Returns the first match in TraverseIndex order, or Nothing when none matches or the
			// array is empty.
			foreach(var pair in array.TraverseWithIndex())
				if(predicate(pair.Object)) return pair.Index.ToJust();
			return Maybe<TIndex>.Nothing();
		}

		/// <summary>
		/// Возвращает перебор всех индексов, находящих на одном расстоянии (Manhattan distance) от текущего
		/// </summary>
		public static IEnumerable<Index2<T>> TraverseNear<T>(Index2<T> index) {
			return TraverseNearDelta<T>().Select(index.Plus);
		}

		/// <summary>
		/// Возвращает перебор всех индексов, находящих на одном расстоянии (Chebyshev distance) от текущего
		/// </summary>
		public static IEnumerable<Index2<T>> TraverseNearDiagonal<T>(Index2<T> index) {
			return TraverseNearDiagonalDelta<T>().Select(index.Plus);
		}

		/// <summary>
		/// Only the four diagonal offsets. The orthogonal ones come from TraverseNearDelta.
		/// </summary>
		public static IEnumerable<IndexDelta2<T>> TraverseNearDiagonalDelta<T>() {
			yield return new IndexDelta2<T>(-1, -1);
			yield return new IndexDelta2<T>(+1, -1);
			yield return new IndexDelta2<T>(+1, +1);
			yield return new IndexDelta2<T>(-1, +1);
		}

		/// <summary>
		/// One delta per DirectionSet entry, in that set's order, mapped through ToDelta.
		/// </summary>
		public static IEnumerable<IndexDelta2<T>> TraverseNearDelta<T>() { return SetInfoHelper.DirectionSet.Select(ToDelta<T>); }

		/// <summary>
		/// Возвращает прирашение, соответсвующее дерективу
		/// </summary>
		public static IndexDelta2<T> ToDelta<T>(this Index1<DirectionSet> direction) {
			// The value is reduced modulo DirectionCount. Results 0 to 3 turn a quarter step each,
			// starting from -1 on the first component. Any other result throws.
			switch(Helper.Mod(direction.Value, GameplayHelper.DirectionCount)) {
				case 0: return new IndexDelta2<T>(-1, 0);
				case 1: return new IndexDelta2<T>(0, +1);
				case 2: return new IndexDelta2<T>(+1, 0);
				case 3: return new IndexDelta2<T>(0, -1);
				default: throw new ImpossibleHappenException();
			}
		}

		/// <summary>
		/// Возвращает True если одна позиция расположена near другой
		/// </summary>
		public static bool IsNear<T>(this Index2<T> position1, Index2<T> position2) where T : SetInfo2<T> { return TraverseNear(position1).Any(p => CompareHelper.IsEqual(p, position2)); }

		/// <summary>
		/// Возвращает True если одна позиция расположена nearDiagonal другой
		/// </summary>
		public static bool IsNearDiagonal<T>(this Index2<T> position1, Index2<T> position2) where T : SetInfo2<T> { return TraverseNearDiagonal(position1).Any(p => CompareHelper.IsEqual(p, position2)); }

		/// <summary>
		/// Прибавляет к индексу value. При выходе за границу, выполняет перенос.
		/// </summary>
		public static Index1<T> PlusCyclic<T>(this SetInfo1<T> setInfo, Index1<T> index, int value) {
			// For StartIndex 1 and Count 5: index 4 plus 3 gives 7, (7 - 1) mod 5 is 1, so the
			// result is 2.
			var result = index.Value + value;
			return new Index1<T>(setInfo.StartIndex + Helper.Mod(result - setInfo.StartIndex, setInfo.Count));
		}

		/// <summary>
		/// Сортирует массив, имитируя метод выбора. Данный метод сортировки удобен, если следующий индекс для сравнения находится через какую-то слоность.
		/// </summary>
		public static void Sort<TKey, TValue, TParam>(this IArray<TKey, TValue> array, Func<TValue, TParam> param) where TParam : IComparable<TParam> {
			// Selection sort over the keys in TraverseIndex order. For each sublist, the smallest
			// tail value strictly below the head's value is swapped into the head. Ties keep the
			// earlier key. Only a CompareTo result of exactly -1 counts as less.
			var keys = array.TraverseIndex().ToList();
			var list = new LispList<TKey>(keys);
			foreach(var tailList in list.TraverseSublist()) {
				var head = tailList.GetHead(0);
				var tail = tailList.GetTail(0);
				Maybe<TKey> min = Maybe<TKey>.Nothing();
				Maybe<TParam> minParam = Maybe<TParam>.Nothing();
				var headParam = param(array.Get(head));
				foreach(var tailItem in tail) {
					var tailItemParam = param(array.Get(tailItem));
					if(tailItemParam.CompareTo(headParam) == -1)
						if(minParam.IsNothing || tailItemParam.CompareTo(minParam.Value) == -1) {
							min = new Maybe<TKey>(tailItem);
							minParam = new Maybe<TParam>(tailItemParam);
						}
				}
				if(min.IsJust) array.Swap(head, min.Value);
			}
		}

		public static Array1<TSetInfo, TValue2> Composition<TSetInfo, TValue1, TValue2>(this Array1<TSetInfo, TValue1> array1, IArray<TValue1, TValue2> array2)
			where TSetInfo : SetInfo1<TSetInfo> {
			// result[i] = array2[array1[i]], indexed by array1's SetInfo.
			var result = new Array1<TSetInfo, TValue2>(array1.SetInfo);
			foreach(var pair in array1.TraverseWithIndex()) {
				var value1 = pair.Object;
				var value2 = array2.Get(value1);
				result[pair.Index] = value2;
			}
			return result;
		}

		/// <summary> Производит копирование одного массива в другой </summary>
		public static void Copy<TKey, TValue>(this IArray<TKey, TValue> array1, IArray<TKey, TValue> array2) {
			// The receiver is the destination: array1 takes array2's values, over array1's
			// indices.
			foreach(var key in array1.TraverseIndex()) array1.Set(key, array2.Get(key));
		}

		/// <summary> Устанавливает индексы массива в соответствии с отображением Bijection </summary>
		public static void Apply<TKey, TIndex>(this IBijection<TIndex, TIndex> bijection, IArray<TKey, TIndex> array) {
			// Each stored index i is replaced by MapBack(i). The keys themselves stay put.
			foreach(var key in array.TraverseIndex()) {
				var i = array.Get(key);
				var i2 = bijection.MapBack(i);
				array.Set(key, i2);
			}
		}

		/// <summary> Устанавливает индексы массива в соответствии с отображением Bijection </summary>
		public static void Apply<TIndex, TValue>(this IBijection<TIndex, TIndex> bijection, IArray<TIndex, TValue> array) {
			// All values are read into the dictionary before any write, so no slot is read after
			// being overwritten. The new value at i is the old value at MapFront(i).
			var dict = array.TraverseIndex().ToDictionary(i => i, i => array.Get(bijection.MapFront(i)));
			foreach(var pair in dict) array.Set(pair.Key, pair.Value);
		}

		/// <summary> Устанавливает индексы массива в соответствии с отображением Bijection </summary>
		public static void Apply1<TKey, TSetInfo>(this IBijection1<TSetInfo, TSetInfo> bijection1, IArray<TKey, Index1<TSetInfo>> array)
			where TSetInfo : SetInfo1<TSetInfo> {
			// Stored indices outside SetInfo1 are left unchanged.
			foreach(var key in array.TraverseIndex()) {
				var index = array.Get(key);
				if(bijection1.SetInfo1.InRange(index)) {
					var newIndex = bijection1.BackMap[index];
					array.Set(key, newIndex);
				}
			}
		}

		/// <summary> Устанавливает индексы массива в соответствии с отображением Bijection </summary>
		public static void Apply1<TSetInfo, TValue>(this IBijection1<TSetInfo, TSetInfo> bijection1, IArray<Index1<TSetInfo>, TValue> array) where TSetInfo : SetInfo1<TSetInfo> {
			// Builds the permuted copy first and then copies it back. tempArray[i] is
			// array[FrontMap[i]].
			var tempArray = bijection1.FrontMap.Composition(array);
			array.Copy(tempArray);
		}

		/// <summary> Перемешивает массив. При этом множество значений остаётся прежним, переставляются только ключи.</summary>
		public static void Shuffle<TIndex, TValue>(this IArray<TIndex, TValue> array, Random random) {
			Shuffle(array, random, array.TraverseIndex());
		}

		/// <summary> Перемешивает массив. При этом множество значений остаётся прежним, переставляются только ключи.</summary>
		public static void Shuffle<TIndex, TValue>(this IArray<TIndex, TValue> array, Random random, IEnumerable<TIndex> arrayIndexList) {
			// arrayIndexList is enumerated twice and must yield the same indices both times. Only
			// those positions are shuffled among themselves.
			var list = arrayIndexList.Select(array.Get).ToList();
			list.Shuffle(random);
			foreach(var pair in Helper.Zip(arrayIndexList, list)) array.Set(pair.First, pair.Second);
		}
	}
}
