/*
 * Drives one profile slot button. A non-null name shows the slot and makes it clickable, and null
 * hides and disables it. The selected flag picks a sprite and text-color pair from the
 * ProfileButtonMono component on the same game object.
 */
using DataBaseLib;
using UnityEngine.Events;

namespace GameLogic
{
    public class ProfileButtonGui : AnimButtonGui
    {
        private readonly ProfileButtonMono ProfileButtonMono;

        public ProfileButtonGui(UnityEngine.GameObject gameObject)
            : base(gameObject)
        {
            this.ProfileButtonMono = RenderHelper.GetComponentReliable<ProfileButtonMono>(this.GameObject);
        }

        public void Set(string name, bool selected)
        {
            // An empty string still counts as a name; only null hides the slot.
            if (name != null)
            {
                this.SetActive(true);

                this.SetText(name);
                this.SetInteractable(true);
                this.SetAvailable(true);
            }
            else
            {
                this.SetActive(false);

                this.SetText(string.Empty);
                this.SetInteractable(false);
                this.SetAvailable(false);
            }

            // Selection styling is applied whether or not the slot holds a name.
            if (selected)
            {
                this.SetSprite(this.ProfileButtonMono.SpriteEnabled);
                this.SetTextColor(this.ProfileButtonMono.ColorEnabled);
            }
            else
            {
                this.SetSprite(this.ProfileButtonMono.SpriteDisabled);
                this.SetTextColor(this.ProfileButtonMono.ColorDisabled);
            }
        }
    }
}
