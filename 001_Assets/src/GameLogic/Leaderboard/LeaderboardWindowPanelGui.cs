/*
 * Drives the leaderboard window. It switches between a total-score view and a per-level view, lets
 * the per-level view step through levels with arrow buttons, and passes the chosen view to
 * LeaderboardContainerGui. Every click handler first updates State or the profile's leaderboard
 * level index, then calls Refresh, which updates the arrows, then the texts, then the record list.
 * The owner must call OnUpdate each frame to tick the buttons and fade the arrows. The OK button
 * gets its action only from SetListener.
 */
using UnityEngine;
using UnityEngine.Events;

namespace GameLogic
{
    public class LeaderboardWindowPanelGui : WindowPanelGui
    {
        readonly DataBaseLib.ILocalizer Localizer;
        readonly ProfileManager ProfileManager;
        readonly AnimButtonGui OkButton;
        readonly LeaderboardContainerGui LeaderboardContainerGui;
        readonly GameObjectGui CaptionFrame;
        readonly TextGui Caption;
        readonly TextGui HeaderText;
        readonly AnimButtonGui LeftButton;
        readonly AnimButtonGui RightButton;
        readonly AnimButtonGui TotalButton;
        readonly AnimButtonGui LocalButton;

        /// <summary>
        /// Fading flag for the two level arrows, starting hidden. OnUpdate applies its value as
        /// their alpha.
        /// </summary>
        readonly Utils.MoveableBool ArrowVisible = new Utils.MoveableBool(false);

        /// <summary>
        /// Starts as Total, the first enum member, until a view button is clicked.
        /// </summary>
        StateType State;

        public interface IListener
        {
            void OnLeaderboardOkClick();
        }

        public enum StateType
        {
            Total,
            Local,
        }

        public LeaderboardWindowPanelGui(ProfileManager profileManager, DataBaseLib.ILocalizer localizer, GameObject gameObject)
            : base(gameObject)
        {
            Localizer = localizer;
            ProfileManager = profileManager;

            OkButton = new AnimButtonGui(GetChild("OkButton"));
            LeaderboardContainerGui = new LeaderboardContainerGui(localizer, profileManager, GetChild("LeaderboardContainerGui"));
            CaptionFrame = new GameObjectGui(GetChild("CaptionFrame"));
            Caption = new TextGui(CaptionFrame.GetChild("Caption"));
            HeaderText = new TextGui(GetChild("HeaderText"));
            LeftButton = new AnimButtonGui(HeaderText.GetChild("LeftButton"));
            RightButton = new AnimButtonGui(HeaderText.GetChild("RightButton"));
            TotalButton = new AnimButtonGui(GetChild("TotalButton"));
            LocalButton = new AnimButtonGui(GetChild("LocalButton"));

            ArrowVisible.SetSpeed(2, 2);

            TotalButton.SetClickAction(OnTotalClick, DataBaseLib.SoundType.Page);
            LocalButton.SetClickAction(OnLocalClick, DataBaseLib.SoundType.Page);

            LeftButton.SetClickAction(OnLeftClick, DataBaseLib.SoundType.Page);
            RightButton.SetClickAction(OnRightClick, DataBaseLib.SoundType.Page);
        }

        public void RefreshLocalization()
        {
            // The local button and header texts are rebuilt by RefreshText, because they depend on
            // state and level as well as language.
            Caption.SetText(Localizer.GetLocalizedText(DataBaseLib.LocalizedTextType.LeaderboardCaption));
            TotalButton.SetText(Localizer.GetLocalizedText(DataBaseLib.LocalizedTextType.LeaderboardTotal));
            RefreshText();
        }

        public static LeaderboardWindowPanelGui Find(ProfileManager profileManager, DataBaseLib.ILocalizer localizer)
        {
            var gameObject = RenderHelper.Find("LeaderboardWindowPanelGui");
            return new LeaderboardWindowPanelGui(profileManager, localizer, gameObject);
        }

        public void SetListener(IListener listener)
        {
            OkButton.SetClickAction(listener.OnLeaderboardOkClick, DataBaseLib.SoundType.Page);
        }

        /// <summary>
        /// Alpha fades over time, while RefreshButton changes interactability at once, so the
        /// arrows stop responding before they finish fading out.
        /// </summary>
        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            TotalButton.OnUpdate(elapse);
            LocalButton.OnUpdate(elapse);

            LeftButton.OnUpdate(elapse);
            RightButton.OnUpdate(elapse);

            OkButton.OnUpdate(elapse);

            ArrowVisible.OnUpdate(elapse);
            LeftButton.SetCanvasGroupAlpha(ArrowVisible.ValueFloat);
            RightButton.SetCanvasGroupAlpha(ArrowVisible.ValueFloat);
        }

        public void Show()
        {
            // Refresh runs before the panel is made visible, so it appears with current rows.
            Refresh();
            SetVisible(true);
        }

        public void Hide()
        {
            SetVisible(false);
        }

        public void OnTotalClick()
        {
            State = StateType.Total;
            Refresh();
        }

        public void OnLocalClick()
        {
            State = StateType.Local;
            Refresh();
        }

        public void OnRightClick()
        {
            // The new index is stored through ProfileManager before Refresh, because the Local
            // score function and the texts read it back from CurrentProfile.
            ProfileManager.SetLeaderboardLevelIndex(GameplayHelper.Increment(ProfileManager.CurrentProfile.LeaderboardLevelIndex));
            Refresh();
        }

        public void OnLeftClick()
        {
            ProfileManager.SetLeaderboardLevelIndex(GameplayHelper.Decrement(ProfileManager.CurrentProfile.LeaderboardLevelIndex));
            Refresh();
        }

        public void Refresh()
        {
            RefreshButton();
            RefreshText();
            LeaderboardContainerGui.RefreshRecordList(State);
        }

        void RefreshButton()
        {
            // The level arrows only apply to the Local view.
            var visible = State == StateType.Local;
            ArrowVisible.Set(visible);
            LeftButton.SetInteractable(visible);
            RightButton.SetInteractable(visible);
        }

        void RefreshText()
        {
            // Without a defined current profile record, the local button and the header keep their
            // previous text.
            if (ProfileManager.CurrentProfileRecord.IsDef())
            {
                // Example: with the level text "Level" and sublevel number 7, the local button
                // reads "Level 7", and in the Local view the header matches it.
                var localButtonText = string.Format("{0} {1}", Localizer.GetLocalizedText(DataBaseLib.LocalizedTextType.LeaderboardLevel), GameplayHelper.GetSublevelTotalNumber(ProfileManager.CurrentProfile.LeaderboardLevelIndex));
                LocalButton.SetText(localButtonText);

                switch (State)
                {
                    case StateType.Total:
                        HeaderText.SetText(Localizer.GetLocalizedText(DataBaseLib.LocalizedTextType.LeaderboardTotal));
                        break;
                    case StateType.Local:
                        HeaderText.SetText(localButtonText);
                        break;
                }
            }
        }
    }
}
