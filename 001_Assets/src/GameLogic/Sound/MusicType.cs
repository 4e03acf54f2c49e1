/*
 * Which music plays: none, menu music or gameplay music.
 */
namespace GameLogic
{
	public enum MusicType  
	{
		None,
		Menu,
		Gameplay
	}
}
