/*
 * Base for level menu effect renders, holding the level menu effect controller that
 * GetFxProcessRender passes in with the process.
 */
namespace GameLogic
{
    public abstract class LevelMenuFxProcessRender : FxProcessRender
    {
        protected readonly ILevelMenuFxController LevelMenuFxController;

        protected LevelMenuFxProcessRender(ILevelMenuFxController levelMenuFxController, FxProcess stateFxProcess)
            : base(stateFxProcess)
        {
            LevelMenuFxController = levelMenuFxController;
        }
    }
}
