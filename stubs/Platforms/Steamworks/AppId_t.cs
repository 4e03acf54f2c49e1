// Stands in for Steamworks.NET's AppId_t
namespace Steamworks
{
	public struct AppId_t
	{
		public uint m_AppId;

		public AppId_t(uint value)
		{
			this.m_AppId = value;
		}
	}
}
