/*
 * Contract for turning text types and integers into localized strings.
 */
namespace DataBaseLib
{
	public interface ILocalizer
	{
		string GetLocalizedText(LocalizedTextType type);
		string GetLocalizedNumber(int number);
	}
}
