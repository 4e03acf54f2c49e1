/*
 * A ButtonGui that runs an AnimMixin beside it. The base update runs first, so Over is already
 * cleared for inactive objects when the mixin reads it. Clicks are forwarded to the mixin's Click
 * trigger.
 */
namespace GameLogic
{
    using UnityEngine;

    public class AnimButtonGui : ButtonGui
    {
        private readonly AnimMixin AnimMixin;

        public AnimButtonGui(GameObject gameObject) : base(gameObject)
        {
            this.AnimMixin = new AnimMixin(this);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            this.AnimMixin.OnUpdate(elapse);
        }

        public void ShowAnimation()
        {
            this.AnimMixin.ShowAnimation();
        }

        public void SetDrawOnTop(bool drawOnTop)
        {
            this.AnimMixin.SetDrawOnTop(drawOnTop);
        }

        protected override void OnClickVirt()
        {
            this.AnimMixin.OnClickVirt();
        }
    }
}
