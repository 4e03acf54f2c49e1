/*
 * Holds one ContainerGui per episode and scrolls between them. SetCurrentEpisodeIndex moves a
 * shared shift value toward the chosen episode's index. OnUpdate advances that value and passes it
 * to every container, which places itself relative to it. SetListener passes one listener to the
 * level boxes of all containers.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class LevelBoxContainerGui : GameObjectGui
    {
        public readonly Array1<EpisodeSet, ContainerGui> ContainerList;
        private readonly MoveableFloat EpisodeShift = new MoveableFloat(0);

        private LevelBoxContainerGui(ILocalizer localizer, IStateMachineShowTooltipPanel stateMachine, AssetBundleManager assetBundleManager, UnityEngine.GameObject gameObject) : base(gameObject)
        {
            ContainerList = new Array1<EpisodeSet, ContainerGui>(SetInfoHelper.EpisodeSet);

            foreach (var setIndex in ContainerList.TraverseIndex())
            {
                // Each container is found in the scene by a name built from its episode index.
                ContainerList[setIndex] = ContainerGui.Find(setIndex, localizer, stateMachine, assetBundleManager);
            }
        }

        public static LevelBoxContainerGui Find(ILocalizer localizer, IStateMachineShowTooltipPanel stateMachine, AssetBundleManager assetBundleManager)
        {
            var item = RenderHelper.Find("LevelBoxContainerGui");
            return new LevelBoxContainerGui(localizer, stateMachine, assetBundleManager, item);
        }

        public void OnUpdate(float elapse)
        {
            // The shift is advanced before the containers are placed, so they all use this frame's
            // value.
            EpisodeShift.OnUpdate(elapse);
            foreach (var containerGui in ContainerList)
            {
                containerGui.OnUpdate(elapse, EpisodeShift.Current);
            }
        }

        public void SetListener(LevelBoxGui.IListener listener)
        {
            foreach (var containerGui in ContainerList)
            {
                containerGui.SetListener(listener);
            }
        }

        public void SetCurrentEpisodeIndex(Index1<EpisodeSet> currentEpisodeIndex, MoveableProcessType processType)
        {
            // The shift is measured in episodes and the move takes a fixed 1 second. Going from
            // episode 1 to 3 therefore takes as long as going from 1 to 2.
            EpisodeShift.MoveToWithConstTime(currentEpisodeIndex.Value, 1.0f, Helper.Slow, processType);
        }
    }
}
