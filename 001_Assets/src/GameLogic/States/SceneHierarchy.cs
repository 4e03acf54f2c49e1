/*
 * Sets up the main camera from the current screen aspect and derives the scale that scene canvases
 * use. Subclasses construct it once, and it reads the screen spaces in LinearSpaceHelper, which
 * RefreshResolution initialises. They then pass their canvases to InitSceneCanvas.
 */
using UnityEngine;

namespace GameLogic
{
    public class SceneHierarchy
    {
        private const float CameraDefaultSize = 5f;

        private readonly GameObject CameraGameObject;
        public readonly Camera Camera;

        protected readonly Vector3 GridScale;
        protected readonly float Scale;
        private readonly float CameraSize;

        public CameraLinearSpace3 CameraLinearSpace3;

        public SceneHierarchy()
        {
            CameraGameObject = RenderHelper.Find("Main Camera");
            Camera = CameraGameObject.GetComponent<Camera>();

            CameraLinearSpace3 = new CameraLinearSpace3(CameraGameObject);
            CameraLinearSpace3.Camera.aspect =
                LinearSpaceHelper.RealScreenSpace.Aspect;

            // Screens wider than 3:2 shrink the orthographic size in proportion. At 16:9 (about
            // 1.778), Scale is 1.5/1.778, about 0.844, and CameraSize is about 4.22; at 4:3, Scale
            // stays 1 and CameraSize is 5.
            if (CameraLinearSpace3.Camera.aspect > 1.5f)
            {
                Scale = 1.5f / CameraLinearSpace3.Camera.aspect;
            }
            else
            {
                Scale = 1f;
            }

            CameraSize = CameraDefaultSize * Scale;
            float virtualSizeY = LinearSpaceHelper.VirtualScreenSpace.Height;
            // Orthographic size is half the visible height, so CameraSize*2 divided by the virtual
            // height gives world units per virtual unit. With CameraSize 5 and a virtual height of
            // 1000, that is 0.01 on every axis.
            GridScale = (CameraSize * 2 / virtualSizeY).FloatToScale();

            CameraLinearSpace3.Camera.orthographicSize = CameraSize;
        }

        /// <summary>
        /// Sizes the canvas to the real screen and applies GridScale, so canvas units match the
        /// camera's world units per virtual unit.
        /// </summary>
        protected void InitSceneCanvas(Canvas canvas)
        {
            canvas.SetRealSize();
            canvas.SetScale(GridScale);
        }
    }
}
