/*
 * Wraps the puzzle panel found by name in the scene and exposes its PuzzleFrame child.
 */
using UnityEngine;

namespace GameLogic
{
    public class PuzzlePanelGui : GameObjectGui
    {
        public readonly GameObjectGui PuzzleFrame;

        private PuzzlePanelGui(GameObject gameObject) : base(gameObject)
        {
            PuzzleFrame = new GameObjectGui(GetChild("PuzzleFrame"));
        }

        public static PuzzlePanelGui Find()
        {
            var gameObject = RenderHelper.Find("PuzzlePanelGui");
            return new PuzzlePanelGui(gameObject);
        }
    }
}
