/*
 * Draws one memory-puzzle tile. It creates the tile object at its grid position, Init loads the
 * tile's image material, and each OnUpdate advances an animated flip angle and a visibility value
 * and writes them to the transform rotation and the material colour. Open and Close animate the
 * flip and Hide fades the tile out. Init must run before OnUpdate, because Material is assigned
 * only in Init.
 */
using Utils;
using UnityEngine;

namespace GameLogic
{
    public class Puzzle2TileRender : IPuzzleTileRender
    {
        private readonly AssetBundleManager AssetBundleManager;
        public readonly Index2<RightCoord> RightCoord;
        private readonly MoveableFloat Rotation = new MoveableFloat(0f);
        private readonly MoveableBool Visible = new MoveableBool(true);
        private Index1<PuzzleImageSetInfo1> ImageIndex1;
        private Material Material;
        /// <summary>
        /// Set as soon as Open or Close is called, not when the flip animation ends, so
        /// CanBeSelected changes at once.
        /// </summary>
        private bool Opened;

        public Puzzle2TileRender(GameObject puzzleGameObject, Index2<RightCoord> rightCoord, AssetBundleManager assetBundleManager)
        {
            RightCoord = rightCoord;
            AssetBundleManager = assetBundleManager;
            CurrentPosition = PuzzleHelper.GetPositionLocal(rightCoord);
            GameObject = RenderHelper.CreateGameObject("Puzzle/PuzzleTileMemoryPref");
            GameObject.transform.SetParent(puzzleGameObject.transform);
            GameObject.transform.localScale = RenderHelper.FloatToScale(1f);
            CurrentScale = RenderHelper.FloatToScale(1f);
            GameObject.name = string.Format("TileCollider_{0}_{1}", rightCoord.Value1, rightCoord.Value2);
            GameObject.transform.localPosition = CurrentPosition;
        }

        public GameObject GameObject { get; private set; }
        public Vector3 CurrentPosition { get; private set; }
        public Quaternion CurrentRotation { get; private set; }
        public Vector3 CurrentScale { get; private set; }

        public void Init(Index1<PuzzleImageSetInfo1> imageIndex1)
        {
            ImageIndex1 = imageIndex1;
            GameObject.GetComponent<MeshRenderer>().material = AssetBundleManager.Load<Material>(AssetBundleManager.AssetType.PuzzleTextures, PathHelper.GetMaterialName(imageIndex1));
            // Reading material back from the renderer gives the renderer's own instance, so
            // SetColor in OnUpdate affects only this tile.
            Material = GameObject.GetComponent<MeshRenderer>().material;
            Opened = false;
            Rotation.Set(0);
            // Visibility snaps to shown with no fade, so a re-initialised tile appears at once.
            Visible.Set(true, MoveableProcessType.Skip);
        }

        public void Open()
        {
            Rotation.MoveToWithConstTime(180, 1, Utils.Helper.Slow);
            Opened = true;
        }

        public void Close()
        {
            Rotation.MoveToWithConstTime(0, 1, Utils.Helper.Slow);
            Opened = false;
        }

        public void Hide()
        {
            Visible.Set(false);
        }

        public void OnUpdate(float elapse)
        {
            Rotation.OnUpdate(elapse);
            Visible.OnUpdate(elapse);
            // The base of 180 means a rotation of 0 leaves the tile turned 180 degrees about Y.
            // Open's target of 180 brings it to 360, the unturned orientation.
            CurrentRotation = Quaternion.Euler(0, 180 + Rotation.Current, 0);
            GameObject.transform.localRotation = CurrentRotation;
            Material.SetColor("_Color", RenderHelper.WhiteColor(Visible.ValueFloat));
        }

        public bool CanBeSelected()
        {
            return !Opened;
        }
    }
}
