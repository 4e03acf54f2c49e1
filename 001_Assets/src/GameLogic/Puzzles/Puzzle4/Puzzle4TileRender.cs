/*
 * Render tile for one home cell of the sliding-tile puzzle. It has an animated position and an
 * animated visibility, and the visibility drives both the material colour and whether the
 * GameObject is active. Init snaps the tile into place without animation, while MoveTo and Show
 * start animations. OnUpdate must be called each frame to play them.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle4TileRender : PuzzleTileRender
    {
        private readonly Material Material;
        private bool IsHole;
        private Index2<RealCoord> RealPosition;
        private readonly MoveableBool Visible = new MoveableBool(false);
        private VersionFloat01 VisibleVersion = new VersionFloat01();
        private readonly MoveableVector3 Position = new MoveableVector3();

        public Puzzle4TileRender(GameObject puzzleGameObject, Index2<RightCoord> rightCoord,
            Index2<LevelSet> levelIndex, AssetBundleManager assetBundleManager) : base(puzzleGameObject, rightCoord, levelIndex,
                PrefabType.Simple, MaterialType.Alpha, assetBundleManager)
        {
            // Visibility animates at speed 2 and starts hidden.
            Visible.SetSpeed(2f);
            Material = GameObject.GetComponent<Renderer>().material;
        }

        public void Init(Index2<RealCoord> realPosition, bool isHole)
        {
            RealPosition = realPosition;
            IsHole = isHole;
            // Hole tiles are placed at their home cell and hidden at once; other tiles go to their
            // current board cell and are shown at once. Both use depth 0.5.
            if (isHole)
            {
                var position = PuzzleHelper.GetPositionLocal<RightCoord>(RightCoord, 0.5f);
                Position.Set(position);
                SetCurrentPosition(position);
                Visible.Set(false, MoveableProcessType.Skip);
            }
            else
            {
                var position = PuzzleHelper.GetPositionLocal<RealCoord>(realPosition, 0.5f);
                Position.Set(position);
                SetCurrentPosition(position);
                Visible.Set(true, MoveableProcessType.Skip);
            }
        }

        public void OnUpdate(float elapse)
        {
            Visible.OnUpdate(elapse);
            Position.OnUpdate(elapse);
            SetCurrentPosition(Position.Current);

            VisibleVersion.Set(Visible.ValueFloat);
            // Colour and active state are written only when their value changed, not every frame.
            if (VisibleVersion.Changed)
            {
                Material.SetColor("_Color", RenderHelper.WhiteColor(Visible.ValueFloat));
            }
            if (Visible.IsZeroVersion.Changed)
            {
                GameObject.SetActive(Visible.NoZero());
            }
        }

        public void MoveTo(Index2<RealCoord> realPosition)
        {
            var position = PuzzleHelper.GetPositionLocal<RealCoord>(realPosition, 0.5f);
            // The animation uses a constant duration of 3 with Slow easing, whatever the distance.
            Position.MoveWithConstTime(position, 3f, Utils.Helper.Slow, MoveableProcessType.Process);
        }

        /// <summary>
        /// Unlike Init, this passes no Skip type.
        /// </summary>
        public void Show()
        {
            Visible.Set(true);
        }
    }
}
