/*
 * Displays an integer counter in a child "Text" element, looked up by the panel's own class name
 * in the scene.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class CounterPanelGui : GameObjectGui
    {
        private readonly TextGui Text;

        private int Count;

        public CounterPanelGui(GameObject gameObject) : base(gameObject)
        {
            Text = new TextGui(GetChild("Text"));
        }

        public static CounterPanelGui Find()
        {
            var gameObject = RenderHelper.Find(nameof(CounterPanelGui));
            return new CounterPanelGui(gameObject);
        }

        public void OnUpdate(float elapse)
        {
        }

        /// <summary>
        /// Count keeps the raw value. The displayed copy is passed through LimitDown with 0, so a
        /// negative count shows as 0.
        /// </summary>
        public void Set(int count)
        {
            Count = count;

            var positiveCount = count;
            Helper.LimitDown(ref positiveCount, 0);

            Text.SetText(positiveCount.ToString());
        }
    }
}
