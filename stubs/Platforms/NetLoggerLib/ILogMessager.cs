// Stands in for NetLoggerLib's ILogMessager (nothing calls through it)
namespace NetLoggerLib
{
	public interface ILogMessager
	{
	}
}
