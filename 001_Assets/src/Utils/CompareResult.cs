namespace Utils {
	public enum CompareResult {
		Equal,
		FirstLess,
		FirstGreater,
		NotComparable
	}
}
