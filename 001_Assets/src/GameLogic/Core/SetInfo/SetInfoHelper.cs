/*
 * Holds single shared instances of the game's set descriptions, all created when SetInfoHelper is
 * first used. It also holds extension methods that take a two-part LevelSet index apart.
 */
namespace GameLogic
{
	public static class SetInfoHelper
	{
		public static LevelSet LevelSet = new LevelSet();
		public static SublevelSet SublevelSet = new SublevelSet();
		public static EpisodeSet EpisodeSet = new EpisodeSet();
		public static DirectionSet DirectionSet = new DirectionSet();
		public static HelpPageSet HelpPageSet = new HelpPageSet();
		public static ProfileSet ProfileSet = new ProfileSet();
		public static FakeProfileSet FakeProfileSet = new FakeProfileSet();
		public static StoreSlotSet StoreSlotSet = new StoreSlotSet();
		public static LeaderboardSet LeaderboardSet = new LeaderboardSet();
		public static MoreGameSetInfo MoreGameSetInfo = new MoreGameSetInfo();
		public static HogItemGroupSet HogItemGroupSet = new HogItemGroupSet();
		public static HogItemSet HogItemSet = new HogItemSet();
		public static RestrictionSet RestrictionSet = new RestrictionSet();
		public static GlobalLinearSpace3 GlobalLinearSpace3 = new GlobalLinearSpace3();

		/// <summary>
		/// Uses LevelSet.Projector1 to turn a level index into its EpisodeSet index.
		/// </summary>
		public static Index1<EpisodeSet> GetEpisodeIndex(this Index2<LevelSet> levelSetIndex)
		{
			return LevelSet.Projector1.GetProj(levelSetIndex);
		}

		/// <summary>
		/// Uses LevelSet.Projector2 to turn a level index into its SublevelSet index.
		/// </summary>
		public static Index1<SublevelSet> GetSublevelIndex(this Index2<LevelSet> levelSetIndex)
		{
			return LevelSet.Projector2.GetProj(levelSetIndex);
		}
	}

	/// <summary>
	/// Passes the count and start index straight to SetInfo1. The start index defaults to 0.
	/// </summary>
	public class SimpleSetInfo1 : SetInfo1<SimpleSetInfo1>
	{
		public SimpleSetInfo1(int count, int startIndex = 0)
			: base(count, startIndex)
		{
		}
	}
}
