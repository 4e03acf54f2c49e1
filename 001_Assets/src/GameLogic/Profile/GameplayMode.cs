/*
 * Gameplay mode choice; the default zero value, Unsellected, means none is chosen.
 */
namespace GameLogic
{
	public enum GameplayMode
	{
		Unsellected,
		Easy,
		Expert
	}
}
