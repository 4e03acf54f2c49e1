using System.Collections.Generic;

namespace Utils
{
	public class VersionValue<T>
	{
		private bool HasValue;

		public VersionValue()
		{
		}

		public VersionValue(T value)
		{
			CurrentValue = value;
			HasValue = true;
		}

		public T CurrentValue { get; private set; }

		public bool Changed { get; private set; }

		public void Set(T value)
		{
			Changed = !HasValue || !EqualityComparer<T>.Default.Equals(CurrentValue, value);
			CurrentValue = value;
			HasValue = true;
		}

		public void Reset()
		{
			HasValue = false;
		}
	}
}
