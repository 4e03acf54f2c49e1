/*
 * Contract for filling an object from a parsed XML node result.
 */
namespace DataBaseLib
{
	public interface IReader
	{
		void Read(XmlNodeResult xmlNodeResult);
	}
}
