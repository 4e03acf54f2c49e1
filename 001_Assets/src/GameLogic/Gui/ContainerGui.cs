/*
 * Builds and drives the level boxes of one episode. The constructor creates one LevelBoxGui for
 * each sublevel index, walking the indices from highest to lowest, and gives each box the level
 * index made from this episode and that sublevel. Each OnUpdate slides the whole container
 * sideways by the episode's distance from the shared scroll value, then updates every box.
 * SetListener hands one listener to all boxes.
 */
using System.Linq;
using DataBaseLib;

namespace GameLogic
{
    public class ContainerGui : GameObjectGui
    {
        public readonly Array1<SublevelSet, LevelBoxGui> LevelBoxGuiArray;
        public readonly Index1<EpisodeSet> EpisodeIndex;

        public ContainerGui(Index1<EpisodeSet> episodeIndex, ILocalizer localizer, IStateMachineShowTooltipPanel stateMachine, AssetBundleManager assetBundleManager, UnityEngine.GameObject gameObject)
            : base(gameObject)
        {
            EpisodeIndex = episodeIndex;
            LevelBoxGuiArray = new Array1<SublevelSet, LevelBoxGui>(SetInfoHelper.SublevelSet);
            // Boxes are created from the highest sublevel index down to the lowest.
            foreach (var index in LevelBoxGuiArray.TraverseIndex().Reverse())
            {
                LevelBoxGuiArray[index] = LevelBoxGui.Create(SetInfoHelper.LevelSet.GetIndex(episodeIndex, index), localizer, stateMachine, this, assetBundleManager);
            }
        }

        public static ContainerGui Find(Index1<EpisodeSet> episodeIndex, ILocalizer localizer, IStateMachineShowTooltipPanel stateMachine, AssetBundleManager assetBundleManager)
        {
            // The scene object is looked up by a name built from "Container" and the episode
            // index.
            var item = RenderHelper.Find("Container" + episodeIndex);
            return new ContainerGui(episodeIndex, localizer, stateMachine, assetBundleManager, item);
        }

        public void SetListener(LevelBoxGui.IListener listener)
        {
            foreach (var levelBoxGui in LevelBoxGuiArray)
            {
                levelBoxGui.SetListener(listener);
            }
        }

        public void OnUpdate(float elapse, float episodeShift)
        {
            // Episodes sit 3000 virtual units apart. With EpisodeIndex 2 and episodeShift 1.5, x
            // is (2 - 1.5) * 3000 = 1500. The episode whose index equals the shift lands at x 0.
            SetLocalPosition(new XVector2<VirtualScreenSpace>((EpisodeIndex.Value - episodeShift) * 3000, 0));
            foreach (var levelBoxGui in LevelBoxGuiArray)
            {
                levelBoxGui.OnUpdate(elapse);
            }
        }
    }
}
