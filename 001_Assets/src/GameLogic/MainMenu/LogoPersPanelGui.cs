/*
 * Shows a logo, a title and a PersPanel, each driven by its own Animator. The constructor
 * instantiates PersPanel from the Logo asset bundle, takes the logo and title from existing
 * children, and gives them sprites that are loaded once and kept in static fields for later
 * instances. The owner fades the whole panel with SetVisible and must call OnUpdate each frame,
 * which applies the fade as canvas-group alpha and feeds the Visible parameter of the PersPanel
 * animator. SetTrigger sends a trigger to all three animators, while HideLogo acts on the logo and
 * title only.
 */
using Utils;
using UnityEngine;

namespace GameLogic
{
    public class LogoPersPanelGui : GameObjectGui
    {
        readonly ImageGui PersPanel;
        readonly Animator PersPanelAnimator;
        readonly ImageGui LogoPanel;
        readonly Animator LogoPanelAnimator;
        readonly ImageGui LogoText;
        readonly Animator LogoTextAnimator;
        readonly MoveableBool Visible = new MoveableBool(false);
        readonly DataBaseLib.IResourceLoader ResourceLoader;
        readonly AssetBundleManager AssetBundleManager;

        /// <summary>
        /// Static caches shared by all instances, so each sprite is loaded only until a load
        /// returns a non-null sprite.
        /// </summary>
        static Sprite _logoSprite;
        static Sprite _titleSprite;

        public LogoPersPanelGui(DataBaseLib.IResourceLoader resourceLoader, AssetBundleManager assetBundleManager, GameObject gameObject)
            : base(gameObject)
        {
            ResourceLoader = resourceLoader;
            AssetBundleManager = assetBundleManager;

            PersPanel = new ImageGui(RenderHelper.CreateGameObject(assetBundleManager, AssetBundleManager.AssetType.Logo, "perspanel"));
            PersPanel.SetParent(this);
            PersPanelAnimator = RenderHelper.GetComponentReliable<Animator>(PersPanel.GameObject);
            // Sibling index 1 makes the new panel the second child, which in Unity UI sets its
            // draw order relative to the other children.
            PersPanel.GameObject.transform.SetSiblingIndex(1);

            LogoPanel = new ImageGui(GetChild("LogoPanel"));
            LogoPanelAnimator = RenderHelper.GetComponentReliable<Animator>(LogoPanel.GameObject);

            LogoText = new ImageGui(GetChild("LogoText"));
            LogoTextAnimator = RenderHelper.GetComponentReliable<Animator>(LogoText.GameObject);

            PersPanel.SetActive(true);
            LogoPanel.SetActive(true);
            LogoText.SetActive(true);

            var logoSprite = GetSprite(ref _logoSprite, "01_logo.png");
            LogoPanel.SetSprite(logoSprite);
            // Each image takes its size from its loaded sprite, whichever source that sprite came
            // from.
            LogoPanel.SetSize(LinearSpaceHelper.GetSize(logoSprite));

            var titleSprite = GetSprite(ref _titleSprite, "01_title.png");
            LogoText.SetSprite(titleSprite);
            LogoText.SetSize(LinearSpaceHelper.GetSize(titleSprite));

            Visible.SetSpeed(5);
        }

        /// <summary>
        /// Returns the cached sprite if there is one. Otherwise a loose file from the resource
        /// loader is preferred over the asset bundle, which is searched by name without the
        /// extension ("01_logo.png" becomes "01_logo"). The result is written back through ref into
        /// the static cache, so a null result leaves the cache empty and the next call tries again.
        /// </summary>
        Sprite GetSprite(ref Sprite sprite, string fileName)
        {
            if (sprite != null)
            {
                return sprite;
            }

            if (ResourceLoader.Exists(fileName))
            {
                sprite = SplashScreenState.LoadSpriteFromFile(ResourceLoader, fileName);
            }
            else
            {
                sprite = AssetBundleManager.Load<Sprite>(AssetBundleManager.AssetType.Logo, FilePathHelper.RemoveExtension(fileName));
            }

            return sprite;
        }

        public static LogoPersPanelGui Find(DataBaseLib.IResourceLoader resourceLoader, AssetBundleManager assetBundleManager)
        {
            var gameObject = RenderHelper.Find("LogoPersPanelGui");
            return new LogoPersPanelGui(resourceLoader, assetBundleManager, gameObject);
        }

        public void SetTrigger(AnimationTriggerType type)
        {
            AnimatorHelper.SetTrigger(PersPanelAnimator, type);
            AnimatorHelper.SetTrigger(LogoPanelAnimator, type);
            AnimatorHelper.SetTrigger(LogoTextAnimator, type);
        }

        /// <summary>
        /// Pending Show and ShowInstantly triggers are cleared first, because an Animator trigger
        /// stays set until consumed and a leftover one could replay the show after Hide. PersPanel
        /// is not affected.
        /// </summary>
        public void HideLogo()
        {
            AnimatorHelper.ResetTrigger(LogoPanelAnimator, AnimationTriggerType.Show);
            AnimatorHelper.ResetTrigger(LogoPanelAnimator, AnimationTriggerType.ShowInstantly);
            AnimatorHelper.SetTrigger(LogoPanelAnimator, AnimationTriggerType.Hide);

            AnimatorHelper.ResetTrigger(LogoTextAnimator, AnimationTriggerType.Show);
            AnimatorHelper.ResetTrigger(LogoTextAnimator, AnimationTriggerType.ShowInstantly);
            AnimatorHelper.SetTrigger(LogoTextAnimator, AnimationTriggerType.Hide);
        }

        public void OnUpdate(float elapse)
        {
            Visible.OnUpdate(elapse);
            SetCanvasGroupAlpha(Visible.ValueFloat);

            // The animator gets the boolean target of the fade, not its current float value.
            AnimatorHelper.SetBool(PersPanelAnimator, AnimationTriggerType.Visible, Visible.ValueBool);
        }

        public void SetVisible(bool visible)
        {
            Visible.Set(visible);
        }
    }
}
