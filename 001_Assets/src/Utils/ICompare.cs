namespace Utils {
	public interface ICompare<T> {
		CompareResult Compare(T other);
	}
}
