/*
 * Two color states for an animated text button: enabled and disabled.
 */
namespace GameLogic
{
	public enum TextAnimButtonColor
	{
		Enabled,
		Disabled
	}
}
