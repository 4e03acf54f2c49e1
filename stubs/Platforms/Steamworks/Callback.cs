// Stands in for Steamworks.NET's Callback<T>: it keeps the handler, which no Steam client ever fires here
namespace Steamworks
{
	public sealed class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		public readonly DispatchDelegate Func;

		Callback(DispatchDelegate func)
		{
			this.Func = func;
		}

		public static Callback<T> Create(DispatchDelegate func)
		{
			return new Callback<T>(func);
		}
	}
}
