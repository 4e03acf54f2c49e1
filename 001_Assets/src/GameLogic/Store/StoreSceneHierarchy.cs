/*
 * Builds the store scene. It finds SceneCanvas and creates one ItemRender per episode from that
 * episode table's ItemGameObject, each hidden at first. OnUpdate ticks every item render each
 * frame.
 */
using Utils;
using DataBaseLib;

namespace GameLogic
{
    public class StoreSceneHierarchy : SceneHierarchy
    {
        public readonly Canvas SceneCanvas;

        private readonly DataBase DataBase;
        public readonly Array1<EpisodeSet, ItemRender> ItemRenderList;

        public StoreSceneHierarchy(DataBase dataBase)
        {
            this.SceneCanvas = Canvas.Find("SceneCanvas");
            InitSceneCanvas(this.SceneCanvas);

            this.ItemRenderList = new Array1<EpisodeSet, ItemRender>(SetInfoHelper.EpisodeSet);
            this.DataBase = dataBase;

            foreach (var index in this.ItemRenderList.TraverseIndex())
            {
                EpisodeTable episodeTable = DataBaseHelper.GetEpisodeTable(this.DataBase, index);

                ItemRender itemRender = new ItemRender(episodeTable.ItemGameObject);
                this.ItemRenderList[index] = itemRender;

                // Every item starts hidden. StoreFxController.Refresh and reveal effects later
                // make them visible.
                itemRender.SetVisible(false);
            }
        }

        public void OnUpdate(float elapse)
        {
            foreach (var itemRender in this.ItemRenderList)
            {
                itemRender.OnUpdate(elapse);
            }
        }
    }
}
