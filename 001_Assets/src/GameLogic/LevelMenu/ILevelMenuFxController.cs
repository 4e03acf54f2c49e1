/*
 * Gives the level menu its box container and arrow panel, and refreshes either the page dots or
 * everything for a given MoveableProcessType.
 */
using Utils;

namespace GameLogic
{
    public interface ILevelMenuFxController
    {
        LevelBoxContainerGui LevelBoxContainerGui { get; }

        LevelArrowPanelGui LevelArrowPanelGui { get; }

        void RefreshPageDot(MoveableProcessType skipProcess);

        void RefreshAll(MoveableProcessType moveableProcessType);
    }
}
