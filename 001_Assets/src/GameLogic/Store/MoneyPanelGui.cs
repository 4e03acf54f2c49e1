/*
 * Shows the player's money next to a chest icon. MoneyValue animates the number shown,
 * ChestIconAnimator pulses the icon's scale, and Time rotates the specular glint and drives its
 * alpha. Time wraps after 13 seconds, so the glint repeats. OnUpdate must run every frame for any
 * of this to move. ShowReward sets the starting amount, animates to the final amount over 0.5 and
 * plays a coin sound when the amount changed.
 */
using Utils;
using DataBaseLib;

namespace GameLogic
{
    public class MoneyPanelGui : GameObjectGui
    {
        const float SpecularPeriod = 13;
        readonly TextGui MoneyCount;
        readonly GameObjectGui ChestIcon;
        readonly GameObjectGui ChestSpecular;
        float Time;
        readonly SimpleAnimator ChestIconAnimator = new SimpleAnimator(1);
        readonly MoveableFloat MoneyValue = new MoveableFloat(0);

        public MoneyPanelGui(UnityEngine.GameObject gameObject) : base(gameObject)
        {
            MoneyCount = new TextGui(GetChild("MoneyCount"));
            ChestIcon = new GameObjectGui(GetChild("ChestIcon"));
            ChestSpecular = new GameObjectGui(ChestIcon.GetChild("ChestSpecular"));
        }

        public void Set(int money)
        {
            MoneyValue.Set(money);
        }

        public void MoveTo(int money)
        {
            MoneyValue.MoveToWithConstTime(money, 0.5f, Helper.Slow, MoveableProcessType.Skip);
        }

        public void OnUpdate(float elapse)
        {
            Time += elapse;
            MoneyValue.OnUpdate(elapse);
            ChestIconAnimator.OnUpdate(elapse);
            // The chest scale runs from 1 to 1.2 following Helper.Impulse of the animator
            // progress.
            var scale = Helper.Interpolate(Helper.Impulse(ChestIconAnimator.Progress), 1, 1.2f);
            ChestIcon.SetScale(scale, scale);
            // The cast truncates the animated value, so 12.7 displays as 12.
            MoneyCount.SetText(((int)MoneyValue.Current).ToString());
            ChestSpecular.SetRotation(Time * 90);
            {
                // Negative results of Helper.Impulse are clamped to 0 alpha. When Time passes
                // SpecularPeriod it restarts at 0, which repeats the pattern.
                var alpha = Helper.Impulse(Time / 2);
                Helper.LimitDown(ref alpha, 0);
                ChestSpecular.SetCanvasGroupAlpha(alpha);
                if (Time > SpecularPeriod)
                    Time = 0;
            }
        }

        public void ShowReward(int moneyStart, int moneyEnd)
        {
            Set(moneyStart);
            MoveTo(moneyEnd);
            ShowSpecular();
            // The coin sound plays only when the amount actually changes; the count animation and
            // glint run either way.
            if (moneyEnd != moneyStart)
                SoundManager.Instance.Play(SoundType.MenuCoin);
        }

        public void AnimateChest()
        {
            ChestIconAnimator.Start();
        }

        public void ShowSpecular()
        {
            // Setting Time to -1 restarts the glint timing from just before zero, so the next
            // frames feed Impulse values starting near -0.5.
            Time = -1;
        }
    }
}
