namespace Utils {
	public static class CompareHelper {
		public static CompareResult CompareInt(int a, int b) {
			if(a == b) return CompareResult.Equal;
			return a < b ? CompareResult.FirstLess : CompareResult.FirstGreater;
		}

		public static bool IsEqual<T>(this T a, T b) where T : ICompare<T> { return a.Compare(b) == CompareResult.Equal; }

		public static bool NotEqual<T>(this T a, T b) where T : ICompare<T> { return !a.IsEqual(b); }

		public static bool Less<T>(this T a, T b) where T : ICompare<T> { return a.Compare(b) == CompareResult.FirstLess; }

		public static bool Greater<T>(this T a, T b) where T : ICompare<T> { return a.Compare(b) == CompareResult.FirstGreater; }

		public static bool LessOrEqual<T>(this T a, T b) where T : ICompare<T> { return a.Less(b) || a.IsEqual(b); }

		public static bool GreaterOrEqual<T>(this T a, T b) where T : ICompare<T> { return a.Greater(b) || a.IsEqual(b); }
	}
}
