/*
 * Extends the shared scene hierarchy with the puzzle scene's SceneCanvas, found by name, sized to
 * the real screen and then scaled by GridScale.
 */
using UnityEngine;

namespace GameLogic
{
    public class PuzzleSceneHierarchy : SceneHierarchy
    {
        public readonly Canvas SceneCanvas;

        public PuzzleSceneHierarchy()
        {
            SceneCanvas = Canvas.Find("SceneCanvas");
            SceneCanvas.SetRealSize();
            SceneCanvas.SetScale(GridScale);
        }
    }
}
