/*
 * Wraps a UI Image on top of GameObjectGui. Colour and fill amount are cached, so the Image is
 * assigned only when they change; sprites are assigned on every call. Find uses GameObject.Find,
 * which returns only active objects.
 */
namespace GameLogic
{
    using UnityEngine;
    using UnityEngine.UI;
    using Utils;

    public class ImageGui : GameObjectGui
    {
        private readonly Image ImageComponent;
        private ColorVersion ColorVersion = new ColorVersion();
        private VersionFloat01 FillAmountVersion = new VersionFloat01();

        public ImageGui(GameObject gameObject) : base(gameObject)
        {
            this.ImageComponent = GameObject.GetComponent<Image>();
        }

        public static ImageGui Find(string gameObjectName)
        {
            return new ImageGui(GameObject.Find(gameObjectName));
        }

        public void SetColor(Color color)
        {
            this.ColorVersion.Set(color);
            if (this.ColorVersion.Changed)
            {
                this.ImageComponent.color = color;
            }
        }

        public void SetWhiteColor(float alpha)
        {
            // Goes through SetColor, so repeated calls with the same alpha do not touch the Image.
            this.SetColor(RenderHelper.WhiteColor(alpha));
        }

        public void SetSprite(Sprite sprite)
        {
            this.ImageComponent.sprite = sprite;
        }

        public void SetFillAmount(float fillAmount)
        {
            this.FillAmountVersion.Set(fillAmount);
            // fillAmount is written only when the tracked value changes.
            if (this.FillAmountVersion.Changed)
            {
                this.ImageComponent.fillAmount = fillAmount;
            }
        }
    }
}
