/*
 * Builds a modal message window from a prefab, sizes its main panel to one of two fixed sizes,
 * shows it at once and hides it when the OK button is pressed. Create instantiates the prefab,
 * wraps it and parents it to the given canvas. Callers then set the caption text and may set a
 * close callback. OnUpdate must keep being called each frame so the OK button animates.
 */
using System;
using UnityEngine.Events;

namespace GameLogic
{
    public class MessagePanelGui : WindowPanelGui
    {
        #region Classes, Structs & Interface

        public enum PanelSize
        {
            Small,
            Big,
        }

        #endregion

        #region Fields

        private readonly GameObjectGui MainPanel;
        private readonly AnimButtonGui OkButton;
        private readonly TextGui Caption;

        /// <summary>
        /// Run after the panel hides itself on OK; while null, OK only hides the panel.
        /// </summary>
        private Action OnClose;

        #endregion

        #region Operation

        private MessagePanelGui(PanelSize panelSize, UnityEngine.GameObject gameObject)
            : base(gameObject)
        {
            MainPanel = new GameObjectGui(GetChild("MainPanel"));
            OkButton = new AnimButtonGui(MainPanel.GetChild("OkButton"));
            Caption = new TextGui(MainPanel.GetChild("Caption"));

            OkButton.SetClickAction(OnOkClick, DataBaseLib.SoundType.Click1);

            // A value outside both cases leaves the prefab's own size unchanged.
            switch (panelSize)
            {
                case PanelSize.Small: MainPanel.SetSize(new XVectorDelta2<VirtualScreenSpace>(1100, 750)); break;
                case PanelSize.Big: MainPanel.SetSize(new XVectorDelta2<VirtualScreenSpace>(1700, 1100)); break;
            }

            SetVisible(true);

            // Applies the current visual state once, with zero elapsed time, before the first
            // frame's update.
            this.OnUpdate(0);
        }

        public void SetText(string text)
        {
            RenderHelper.SetTextFit(Caption, text, 60);
        }

        void OnOkClick()
        {
            // Hiding comes before the callback, so a callback that shows the panel again leaves it
            // visible.
            this.SetVisible(false);
            if (OnClose != null) OnClose();
        }

        public static MessagePanelGui Create(PanelSize panelSize, UnityEngine.GameObject canvas)
        {
            var panel = RenderHelper.CreateGameObject("Gui/MessagePanelGui");
            var gui = new MessagePanelGui(panelSize, panel);
            // The parent is set only after construction, which has already made the panel visible.
            gui.SetParent(canvas);
            return gui;
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            OkButton.OnUpdate(elapse);
        }

        public void SetOnCloseAction(Action onClose)
        {
            OnClose = onClose;
        }

        #endregion
    }
}
