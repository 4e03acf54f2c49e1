/*
 * Holds an optional value. A flag says whether it is absent, and reading Value while it is absent
 * throws.
 */
namespace GameLogic {
	/// <summary> Тип Maybe. Используется, если требуется указать, что конкретное значение может отсутствовать </summary>
	public struct Maybe<T> {
		bool IsNothingProp;
		T ValueProp;

		/// <summary>
		/// The bool argument is ignored and only tells this constructor apart from the public one;
		/// it always builds Nothing. A default Maybe has the flag false and so counts as Just.
		/// </summary>
		Maybe(bool nothing) {
			IsNothingProp = true;
			ValueProp = default;
		}

		public Maybe(T value) {
			ValueProp = value;
			IsNothingProp = false;
		}

		public T Value {
			get {
				if(IsNothingProp) throw new System.Exception("Try to get value from Nothing");
				return ValueProp;
			}
			set {
				IsNothingProp = false;
				ValueProp = value;
			}
		}

		public bool IsNothing { get { return IsNothingProp; } }

		public bool IsJust { get { return !IsNothingProp; } }

		public static Maybe<T> Just(T value) { return new Maybe<T>(value); }

		public static Maybe<T> Nothing() { return new Maybe<T>(false); }

		public void SetToNull() { IsNothingProp = true; }
	}
}
