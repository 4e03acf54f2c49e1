/*
 * An achievement popup found in the scene by its class name. Show loads the episode's prize sprite
 * from an asset bundle, sizes and centers it inside the frame, plays a sound and starts a fade-in.
 * The owner's OnUpdate then drives the fade, the OK button and the GameObject's active state. The
 * message text is filled only by RefreshLocalization, and the OK click goes to the listener given
 * to SetListener.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class AchievementPanelGui : GameObjectGui
    {
        public interface IListener
        {
            void OnAchievementOkButtonClick();
        }

        private readonly AssetBundleManager AssetBundleManager;

        private readonly DataBase DataBase;

        private readonly MoveableBool Visible = new MoveableBool(false);

        private readonly IListener Listener;

        private readonly TooltipAnimButtonGui OkButton;

        private readonly GameLogic.SpriteReferenceMono SpriteReferenceMono;

        private readonly GameObjectGui Frame;
        private readonly ImageGui AchievementIcon;
        private readonly TextGui MessageText;
        private readonly TextGui CaptionText;

        /// <summary>
        /// Private so instances come from Find. Children OkButton, Frame (with AchievementIcon),
        /// MessageText and CaptionText must exist under the panel.
        /// </summary>
        private AchievementPanelGui(AssetBundleManager assetBundleManager, DataBase dataBase, IStateMachineShowTooltipPanel stateMachine,
            UnityEngine.GameObject gameObject):
            base(gameObject)
        {
            AssetBundleManager = assetBundleManager;
            DataBase = dataBase;

            SpriteReferenceMono = GameObject.GetComponent<SpriteReferenceMono>();

            OkButton = new TooltipAnimButtonGui(LocalizedTextType.Ok, stateMachine, GetChild("OkButton"));
            Frame = new GameObjectGui(GetChild("Frame"));
			AchievementIcon = new ImageGui(Frame.GetChild("AchievementIcon"));
            MessageText = new TextGui(GetChild("MessageText"));
            CaptionText = new TextGui(GetChild("CaptionText"));

            Visible.SetSpeed(3);
        }

        public static AchievementPanelGui Find(AssetBundleManager assetBundleManager, DataBase dataBase, 
            IStateMachineShowTooltipPanel stateMachine)
        {
            var gameObject = RenderHelper.Find(nameof(AchievementPanelGui));
            return new AchievementPanelGui(assetBundleManager, dataBase, stateMachine, gameObject);
        }

        public void RefreshLocalization()
        {
            // Must be called at least once for the message to show, and again after a language
            // change.
            MessageText.SetText(DataBase.GetLocalizedText(LocalizedTextType.AchievementYouGotAchievement));
        }
			
        public void OnUpdate(float elapse)
        {
            Visible.OnUpdate(elapse);
            OkButton.OnUpdate(elapse);
            // Activation changes only when the fade value crosses zero, so the panel stays active
            // while it fades out.
            if (Visible.IsZeroVersion.Changed)
            {
                SetActive(Visible.NoZero());
            }

            SetCanvasGroupAlpha(Visible.ValueFloat);
        }

        /// <summary>
        /// Starts the fade and sound before the sprite is loaded, so a failing load leaves the
        /// panel already set to become visible.
        /// </summary>
        public void Show(Index1<EpisodeSet> episodeIndex)
        {
            Visible.Set(true);

            var sprite = AssetBundleManager.Load<UnityEngine.Sprite>(AssetBundleManager.AssetType.StoreItem, AchievementSpriteName(episodeIndex));
            AchievementIcon.SetSprite(sprite);

            // The icon takes the sprite's own size and sits at the frame's origin.
            AchievementIcon.SetSize(sprite.GetSize());
            AchievementIcon.SetLocalPosition(new XVector2<VirtualScreenSpace>(0, 0));

            SoundManager.Instance.Play(SoundType.ShowAchievement);
        }

        public void Hide()
        {
            Visible.Set(false);
        }

        /// <summary>
        /// True for as long as any part of the fade remains, including while fading out after Hide.
        /// </summary>
        public bool IsVisible()
        {
            return Visible.NoZero();
        }

        public void SetListener(IListener listener)
        {
            // Replaces the OK button's click action with the listener's callback.
            OkButton.SetClickAction(listener.OnAchievementOkButtonClick);
        }

        private static string AchievementSpriteName(Index1<EpisodeSet> episodeIndex)
        {
            // Sprite names are "10_prizes_" followed by the index value's Digit2 form.
            return $"10_prizes_{episodeIndex.Value.Digit2()}";
        }
    }
}
