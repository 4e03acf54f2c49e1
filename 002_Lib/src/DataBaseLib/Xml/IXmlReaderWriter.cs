/*
 * Adds Write, which produces the node result that XmlHelper serializes to XML.
 */
namespace DataBaseLib
{
	public interface IXmlReaderWriter : IReader
	{
		XmlNodeResult Write();
	}
}
