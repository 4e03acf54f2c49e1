/*
 * Records a sublevel's completion with its score, time taken, and skip and cheat flags.
 */
namespace GameLogic
{
    public interface ILevelProfileManager
    {
        void CompleteSublevel(Index2<LevelSet> levelIndex, ScoreInfo scoreInfo, bool skip, int timeTaken, bool cheat);
    }
}
