/*
 * Episode item status with explicit values: zero for none and one for unlocked.
 */
namespace GameLogic
{
	public enum EpisodeItemStatus
	{
		None = 0,
		Unlocked = 1
	}
}
