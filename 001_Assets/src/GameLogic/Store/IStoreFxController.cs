/*
 * Store visuals: dialog and firework effects, plus showing an episode's item render.
 */
namespace GameLogic
{
    public interface IStoreFxController : IDialogFxController, IFireworkFxController
    {
        ItemRender ShowItem(Index1<EpisodeSet> episodeIndex);
    }
}
