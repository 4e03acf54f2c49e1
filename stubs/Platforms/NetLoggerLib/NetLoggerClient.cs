// Stands in for NetLoggerLib's NetLoggerClient, which the game never creates; only its listener interface is implemented
namespace NetLoggerLib
{
	public class NetLoggerClient
	{
		public interface IListener
		{
			void Log(int offset, string text);
			void OnInit(int clientId);
			void OnInitError();
		}
	}
}
