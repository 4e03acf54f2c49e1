// Stands in for Steamworks.NET's Callback<T>: no Steam client ever fires the handler here
namespace Steamworks
{
	public sealed class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		/// <summary>
		/// func is dropped here; Steamworks.NET registers it and calls it from RunCallbacks.
		/// </summary>
		public static Callback<T> Create(DispatchDelegate func)
		{
			return new Callback<T>();
		}
	}
}
