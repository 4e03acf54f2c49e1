/*
 * Base for store effect renders: it keeps the IStoreFxController they call back into and passes
 * the process on to FxProcessRender.
 */
using Utils;

namespace GameLogic
{
    public abstract class StoreFxProcessRender : FxProcessRender
    {
        protected readonly IStoreFxController FxController;

        protected StoreFxProcessRender(IStoreFxController fxController, FxProcess stateFxProcess) : base(stateFxProcess)
        {
            this.FxController = fxController;
        }
    }
}
