/*
 * Three font kinds numbered from one, so zero matches none of them.
 */
namespace GameLogic
{
	public enum FontType
	{
		TextSmall = 1,
		TextMedium,
		Number
	}
}
