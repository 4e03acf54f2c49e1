/*
 * Positions, sizes and sets the font of one UI element from values designed for a 1080-pixel-high
 * screen. Each value is scaled by Screen.height / 1080. Rescale runs on Start and after each
 * SetPosition, SetSize or SetRotation. Because Update is empty, a later window resize does not
 * rescale. Static helpers give the matching scale, aspect and virtual screen size.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiScaler : MonoBehaviour
{
    public const int DefaultWidth = 1960;
    public const int DefaultHeight = 1080;

    public int PositionX;
    public int PositionY;

    public int Width;
    public int Height;

    public int FontSize;

    private void Start()
    {
        Rescale();
    }

    private void Update()
    {
    }

    private void Rescale()
    {
        // Example: a 720-pixel-high screen gives scale 0.667, so Width 300 becomes 200 pixels and
        // FontSize 30 becomes 20.
        var scaleFactor = GetScale();

        var rectTransform = gameObject.GetComponent<RectTransform>();
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Height * scaleFactor);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Width * scaleFactor);
        rectTransform.anchoredPosition = new Vector2(PositionX * scaleFactor, PositionY * scaleFactor);

        var textComponent = gameObject.GetComponent<Text>();
        if (textComponent != null)
        {
            // The cast truncates: FontSize 31 at scale 0.667 gives 20.67, which becomes 20.
            textComponent.fontSize = (int) (FontSize * scaleFactor);
        }
    }

    public void SetAnchor(float anchorX, float anchorY)
    {
        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        rectTransform.anchorMin = new Vector2(anchorX, anchorY);
        rectTransform.anchorMax = new Vector2(anchorX, anchorY);
    }

    public void SetPosition(float x, float y)
    {
        // Coordinates are truncated to ints before scaling, so 10.9 is stored as 10.
        this.PositionX = (int) x;
        this.PositionY = (int) y;

        Rescale();
    }

    public void SetRotation(float angle)
    {
        var rectTransform = gameObject.GetComponent<RectTransform>();
        rectTransform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        Rescale();
    }

    public void SetSize(float width, float height)
    {
        this.Width = (int) width;
        this.Height = (int) height;

        Rescale();
    }

    public static float GetScale()
    {
        return (float) Screen.height/DefaultHeight;
    }

    public static float GetAspect()
    {
        return (float) Screen.width/Screen.height;
    }

    public static float GetAspectStretch()
    {
        // Aspect relative to 4:3. Example: a 16:9 screen gives 1.778 / 4 * 3 = 1.333.
        return GetAspect()/4*3;
    }

    public static float GetVirtualWidth()
    {
        // Example: a 1280x720 screen gives scale 0.667, so the virtual width is 1280 / 0.667 =
        // 1920.
        return Screen.width/GetScale();
    }

    public static float GetVirtualHeight()
    {
        // The virtual height is fixed because the scale is taken from screen height.
        return DefaultHeight;
    }
}
