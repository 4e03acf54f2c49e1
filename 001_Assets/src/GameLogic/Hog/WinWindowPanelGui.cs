/*
 * Runs the win window. Show makes it visible, resets the displayed score to 0, refreshes the local
 * leaderboard and starts a wait. Once the wait reports Finished, OnUpdate plays a sound and starts
 * a 2-second slow count-up to the stored score. Every frame it writes the current animated value
 * as a localized number. The panel is inactive after construction, and button clicks go to the
 * IListener passed to SetListener.
 */
using DataBaseLib;
using UnityEngine.Events;
using Utils;

namespace GameLogic
{
    public class WinWindowPanelGui : WindowPanelGui
    {
        private readonly IListener Listener;
        /// <summary>
        /// This wait delays the score count-up; its Finished state is checked in OnUpdate.
        /// </summary>
        private readonly SimpleAnimator MoneyWait = new SimpleAnimator(1);

        private readonly ILocalizer Localizer;
        private readonly TextGui ScoreText;
        private readonly GameObjectGui CaptionFrame;
        private readonly TextGui Caption;
        private readonly AnimButtonGui OkButton;
        private readonly AnimButtonGui ReplayButton;
        private readonly LeaderboardContainerGui LeaderboardContainerGui;

        private readonly MoveableFloat ScoreMoveable = new MoveableFloat(0);
        /// <summary>
        /// Target of the count-up, set by Show.
        /// </summary>
        private int Score;

        private WinWindowPanelGui(ProfileManager profileManager, ILocalizer localizer, UnityEngine.GameObject gameObject)
            : base(gameObject)
        {
            Localizer = localizer;

            OkButton = new AnimButtonGui(GetChild("OkButton"));
            ScoreText = new TextGui(GetChild("ScoreText"));
            CaptionFrame = new GameObjectGui(GetChild("CaptionFrame"));
            Caption = new TextGui(CaptionFrame.GetChild("Caption"));
            ReplayButton = new AnimButtonGui(GetChild("ReplayButton"));

            LeaderboardContainerGui = new LeaderboardContainerGui(localizer, profileManager, GetChild("LeaderboardContainerGui"));

            SetActive(false);
        }

        public void RefreshLocalization()
        {
            Caption.SetText(Localizer.GetLocalizedText(LocalizedTextType.HogWinWindowText));
        }

        public static WinWindowPanelGui Find(ProfileManager profileManager, ILocalizer localizer)
        {
            var item = RenderHelper.Find("WinWindowPanelGui");
            return new WinWindowPanelGui(profileManager, localizer, item);
        }

        public void SetListener(IListener listener)
        {
            // The listener is not stored; its methods are bound directly to the two buttons.
            OkButton.SetClickAction(listener.OnWinPanelOkButtonClick, SoundType.Click1);
            ReplayButton.SetClickAction(listener.OnWinPanelReplayButtonClick, SoundType.Click1);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            OkButton.OnUpdate(elapse);
            ScoreMoveable.OnUpdate(elapse);
            ReplayButton.OnUpdate(elapse);

            MoneyWait.OnUpdate(elapse);

            // The text follows the animated value, which rises from 0 to Score during the move.
            // The cast truncates, so 149.7 shows as 149.
            ScoreText.SetText(Localizer.GetLocalizedNumber((int) ScoreMoveable.Current));

            // The sound and the move to Score start when MoneyWait reports Finished.
            if (MoneyWait.Finished)
            {
                SoundManager.Instance.Play(SoundType.ShowScore);
                ScoreMoveable.MoveToWithConstTime(Score, 2.0f, Helper.Slow, MoveableProcessType.Process);
            }
        }

        public void Show(int score)
        {
            SetVisible(true);
            // The animated value is reset before the wait starts, so each win counts up from 0.
            ScoreMoveable.Set(0);
            Score = score;

            LeaderboardContainerGui.RefreshRecordList(LeaderboardWindowPanelGui.StateType.Local);

            MoneyWait.Start();
        }

        public void Hide()
        {
            SetVisible(false);
        }

        /// <summary>
        /// Receives the replay and OK clicks bound in SetListener.
        /// </summary>
        public interface IListener
        {
            void OnWinPanelReplayButtonClick();
            void OnWinPanelOkButtonClick();
        }
    }
}
