/*
 * Every frame, this sets the CanvasScaler scale factor from the screen size and the reference
 * resolution, which is read once at Start. If the screen's width-to-height ratio is below the
 * reference ratio, heights are matched; otherwise widths are matched.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomGuiScaler : MonoBehaviour
{
    private CanvasScaler CanvasScaler;
    private Vector2 VirtualResolution;

    private void Start()
    {
        this.CanvasScaler = this.GetComponent<CanvasScaler>();
        this.VirtualResolution = this.CanvasScaler.referenceResolution;
        // Calling Update here applies the scale at once, so the first frame does not render at the
        // scene's own scale factor.
        this.Update();
    }

    private void Update()
    {
        Vector2 actualResolution = new Vector2(Screen.width, Screen.height);
        float actualRatio = actualResolution.x / actualResolution.y;
        float virtualRatio = this.VirtualResolution.x / this.VirtualResolution.y;

        float scaleRatio = 1;
        // Example: with reference 1920x1080 and a 1440x1080 screen, 1.33 < 1.78, so scaleRatio =
        // 1080/1080 = 1 and scaleFactor = 1.
        if (actualRatio < virtualRatio)
        {
            scaleRatio = this.VirtualResolution.y / actualResolution.y;
        }
        else
        {
            scaleRatio = this.VirtualResolution.x / actualResolution.x;
        }

        this.CanvasScaler.scaleFactor = 1f / scaleRatio;
    }
}
