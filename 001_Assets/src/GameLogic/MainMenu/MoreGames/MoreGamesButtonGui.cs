/*
 * Provides a more-games button that sends its Url field to a listener when clicked and can swap
 * its sprite for one built from a texture.
 */
using DataBaseLib;
using UnityEngine;
using UnityEngine.Events;

namespace GameLogic
{
    public class MoreGamesButtonGui : AnimButtonGui
    {
        public string Url;

        public MoreGamesButtonGui(GameObject gameObject)
            : base(gameObject)
        {
        }

        public void SetListener(UiMoreGamesGui.IListener listener)
        {
            // The lambda reads Url at click time, so a Url set after SetListener still takes
            // effect.
            this.SetClickAction(
                () => listener.OnMoreGamesButtonClick(this.Url)
                , SoundType.Click1);
        }

        public void SetupTexture(Texture2D texture)
        {
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            SetSprite(sprite);
        }
    }
}
