/*
 * Runs the profile selection window: a caption, OK, create and remove buttons, and one button per
 * profile slot indexed by ProfileSet. Clicks go to two listeners. OK, remove and slot clicks go to
 * the ProfilePanelGui listener, while create goes to this panel's own IListener. SetProfile fills
 * a slot, and SetEnableOk and SetEnableCreateButton switch the buttons; the create button's look
 * comes from sprite and color components on the panel's own game object. The window starts hidden
 * and needs RefreshLocalization to set its texts.
 */
using DataBaseLib;
using UnityEngine;
using UnityEngine.Events;
using Utils;

namespace GameLogic
{
    public class MainProfilePanelGui : WindowPanelGui
    {
        #region Fields

        private readonly ILocalizer Localizer;

        private readonly TextGui Caption;
        private readonly GameObjectGui CaptionFrame;

        private readonly TooltipAnimButtonGui OkButton;
        private readonly AnimButtonGui CreateButton;
        private readonly AnimButtonGui RemoveButton;

        /// <summary>
        /// Both components are read from the panel's root object and are used only to style the
        /// create button.
        /// </summary>
        private readonly SpriteReferenceMono SpriteReferenceMono;
        private readonly ColorListMono ColorListMono;

        /// <summary>
        /// One button per ProfileSet slot; each is built from a child named ProfileButton_ followed
        /// by the slot index.
        /// </summary>
        private readonly Array1<ProfileSet, ProfileButtonGui> ProfileButton;

        #endregion

        #region Operation

        public MainProfilePanelGui(IStateMachineShowTooltipPanel stateMachine,
            ILocalizer localizer,
            GameObject gameObject) : base(gameObject)
        {
            this.Localizer = localizer;

            this.CaptionFrame = new GameObjectGui(this.GetChild("CaptionFrame"));

            this.Caption = new TextGui(this.CaptionFrame.GetChild("Caption"));

            this.CreateButton = new AnimButtonGui(this.GetChild("CreateButton"));
            this.RemoveButton = new AnimButtonGui(this.GetChild("RemoveButton"));

            this.OkButton = new TooltipAnimButtonGui(LocalizedTextType.ProfileOkButton, stateMachine, this.GetChild("OkButton"));

            this.SpriteReferenceMono = this.GameObject.GetComponent<SpriteReferenceMono>();
            this.ColorListMono = this.GameObject.GetComponent<ColorListMono>();

            this.ProfileButton = new Array1<ProfileSet, ProfileButtonGui>(SetInfoHelper.ProfileSet);
            foreach (var i in this.ProfileButton.TraverseIndex())
                this.ProfileButton[i] = new ProfileButtonGui(this.GetChild("ProfileButton_" + i));

            // Starts hidden; ProfilePanelGui.SetVisible shows it.
            this.SetVisible(false);
        }

        public void RefreshLocalization()
        {
            this.Caption.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuCaption));
            this.CreateButton.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuCreate));
            this.RemoveButton.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.ProfileMenuRemove));
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            this.OkButton.OnUpdate(elapse);
            this.CreateButton.OnUpdate(elapse);
            this.RemoveButton.OnUpdate(elapse);

            foreach (var p in this.ProfileButton)
                p.OnUpdate(elapse);
        }

        public void SetListener(ProfilePanelGui.IListener profilePanelListener, IListener mainProfilePanelListener)
        {
            // The OK, remove and slot buttons report to the outer profile listener, while create
            // goes to the second listener, which ProfilePanelGui handles itself.
            this.OkButton.SetClickAction(profilePanelListener.OnProfileOkButtonClick, DataBaseLib.SoundType.Click1);
            this.CreateButton.SetClickAction(mainProfilePanelListener.OnProfileCreateButtonClick, DataBaseLib.SoundType.Click1);
            this.RemoveButton.SetClickAction(profilePanelListener.OnProfileRemoveButtonClick, DataBaseLib.SoundType.Click1);
            foreach (var i in this.ProfileButton.TraverseIndex())
            {
                // Each click lambda captures its own copy of the slot index and passes it to the
                // listener, so a click reports the slot it belongs to.
                var indexLocal = i;
                this.ProfileButton[indexLocal].SetClickAction(() => profilePanelListener.OnProfileProfileButtonClick(indexLocal), DataBaseLib.SoundType.Click1);
            }
        }

        public void SetProfile(Index1<ProfileSet> index, string name, bool selected)
        {
            var profileButton = this.ProfileButton[index];
            // A null name hides and disables the slot; selected picks the highlighted sprite and
            // color.
            profileButton.Set(name, selected);
        }

        public void SetEnableOk(bool interactable)
        {
            this.OkButton.SetInteractable(interactable);
        }

        public void SetEnableCreateButton(bool interactable)
        {
            // Enabled and disabled states each pick a sprite by name from SpriteReferenceMono and
            // a color by enum position from ColorListMono. The disabled state also makes the
            // button unavailable as well as non-interactable.
            if (interactable)
            {
                this.CreateButton.SetSprite(this.SpriteReferenceMono.GetSprite("09_008"));
                this.CreateButton.SetTextColor(this.ColorListMono.GetColor((int)TextAnimButtonColor.Enabled));
            }
            else
            {
                this.CreateButton.SetSprite(this.SpriteReferenceMono.GetSprite("09_019"));
                this.CreateButton.SetTextColor(this.ColorListMono.GetColor((int)TextAnimButtonColor.Disabled));
            }
            this.CreateButton.SetInteractable(interactable);
            this.CreateButton.SetAvailable(interactable);
        }

        #endregion

        #region Classes, Structs & Interface

        /// <summary>
        /// Receives the create-button click; ProfilePanelGui implements it to open name entry.
        /// </summary>
        public interface IListener
        {
            void OnProfileCreateButtonClick();
        }

        #endregion
    }
}
