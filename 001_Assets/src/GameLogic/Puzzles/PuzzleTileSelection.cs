/*
 * Drives one highlight overlay that fades in and out and follows the selected tile. Show and Hide
 * only set the target of an animated MoveableBool. OnUpdate, called each frame, advances that
 * value, writes it as the alpha of the tint color, and copies the tile's cached position and
 * rotation.
 */
using Utils;
using UnityEngine;

namespace GameLogic
{
    public class PuzzleTileSelection
    {
        public readonly GameObject GameObject;
        private readonly Material Material;
        private readonly MoveableBool Visible = new MoveableBool(false);
        public static Color GreenColor = new Color(0, 0.2f, 0);
        public static Color RedColor = new Color(0.2f, 0, 0);

        public Color Color = GreenColor;

        public IPuzzleTileRender SelectedPuzzle;

        public PuzzleTileSelection(GameObject puzzleGameObject)
        {
            GameObject = RenderHelper.CreateGameObject("Puzzle/PuzzleTileSelectionPref");
            GameObject.transform.SetParent(puzzleGameObject.transform);
            GameObject.transform.localScale = RenderHelper.FloatToScale(1);
            GameObject.name = "PuzzleTileSelection";
            Material = GameObject.GetComponent<MeshRenderer>().material;
            Visible.SetSpeed(6.0f, 2.0f);
        }

        public void Show(IPuzzleTileRender selectedPuzzle, float z)
        {
            SelectedPuzzle = selectedPuzzle;
            Visible.Set(true);
        }

        public void Hide()
        {
            // SelectedPuzzle is kept, so the overlay keeps following the last tile while it fades
            // out.
            Visible.Set(false);
        }

        public void OnUpdate(float elapse)
        {
            Visible.OnUpdate(elapse);
            Material.SetColor("_TintColor", new Color(Color.r, Color.g, Color.b, Visible.ValueFloat));
            if (SelectedPuzzle != null)
            {
                // Placed 0.1 lower on z than the tile's CurrentPosition. Changes to Color take
                // effect on the next update.
                GameObject.transform.localPosition = SelectedPuzzle.CurrentPosition + new Vector3(0, 0, -0.1f);
                GameObject.transform.localRotation = SelectedPuzzle.CurrentRotation;
            }
        }
    }
}
