/*
 * Reveals one episode item. On start it asks the controller to show the item and keeps the
 * returned render, then polls it each update and marks itself for destruction once the item
 * reports it is shown.
 */
namespace GameLogic
{
    public class StoreShowItemFxProcessRender : StoreFxProcessRender
    {
        private readonly StoreShowItemFxProcess StoreShowItemFxProcess;
        private ItemRender ItemRender;

        public StoreShowItemFxProcessRender(IStoreFxController fxController, StoreShowItemFxProcess stateFxProcess) : base(fxController, stateFxProcess)
        {
            this.StoreShowItemFxProcess = stateFxProcess;
        }

        public override void OnStartProcess()
        {
            this.ItemRender = this.FxController.ShowItem(this.StoreShowItemFxProcess.EpisodeIndex);
        }

        public override void OnUpdateProcess(float elapse)
        {
            // ItemRender is set only in OnStartProcess, so this polling needs the start call to
            // come first.
            if (this.ItemRender.IsShown())
                this.SetNeedDestroy();
        }

        public override void OnDestroyProcess()
        {
        }
    }
}
