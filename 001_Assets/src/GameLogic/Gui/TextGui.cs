/*
 * Wraps a Unity Text component. It caches the last text and color so repeated identical values are
 * not written again, which makes calling the setters every frame cheap. Size queries return the
 * component's preferred layout width and height. Font size is routed through a FontControllerMono
 * component on the same GameObject instead of the Text component.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace GameLogic
{
    public class TextGui : GameObjectGui
    {
        private readonly Text TextComponent;
        /// <summary>
        /// Last text passed to SetText. It is compared on each call to skip writing an unchanged
        /// string to the component.
        /// </summary>
        private VersionValue<string> TextVersion = new VersionValue<string>();
        private ColorVersion ColorVersion = new ColorVersion();

        public TextGui(GameObject gameObject) : base(gameObject)
        {
            TextComponent = gameObject.GetComponent<Text>();
        }
			
        public float Height => TextComponent.preferredHeight;

        public float Width => TextComponent.preferredWidth;

        /// <summary>
        /// Writes to the component only when the value differs from the previous call, which avoids
        /// needless text rebuilds.
        /// </summary>
        public void SetText(string text)
        {
            TextVersion.Set(text);

            if (TextVersion.Changed)
            {
                TextComponent.text = text;
            }
        }

        public void SetFontStyle(FontStyle fontStyle)
        {
            TextComponent.fontStyle = fontStyle;
        }

        /// <summary>
        /// Requires a FontControllerMono on this GameObject. Text.fontSize is not set directly.
        /// </summary>
        public void SetFontSize(int size)
        {
            var fontController = GameObject.GetComponent<FontControllerMono>();
            fontController.SetSize(size);
        }

        /// <summary>
        /// Compares against the last color passed in, not the component's current color. A color
        /// changed on the component elsewhere is therefore not restored by setting the same value
        /// again.
        /// </summary>
        public void SetColor(Color color)
        {
            ColorVersion.Set(color);

            if (ColorVersion.Changed)
            {
                TextComponent.color = color;
            }
        }

        public Color GetColor()
        {
            return TextComponent.color;
        }

        public float GetPreferredWidth()
        {
            return TextComponent.preferredWidth;
        }

        public float GetPreferredHeight()
        {
            return TextComponent.preferredHeight;
        }

        public Font GetFont()
        {
            return TextComponent.font;
        }
    }
}
