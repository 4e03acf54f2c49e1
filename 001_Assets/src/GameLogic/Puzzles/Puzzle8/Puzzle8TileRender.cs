/*
 * Draws one tile of the row/column swap puzzle and animates it between board positions. Init
 * places the tile without animation. MoveTo records the start and end positions and restarts the
 * animator. Each OnUpdate then blends between the two at the depth given to MoveTo, and the tile
 * snaps to the normal tile layer once the animator finishes.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle8TileRender : PuzzleTileRender
    {
        public Index2<RealCoord> CurrentCoord;
        public Index2<RealCoord> FromCoord;
        private readonly SimpleAnimator MoveAnimator = new SimpleAnimator(0.5f);
        private float MoveZ;

        public Puzzle8TileRender(GameObject puzzleGameObject, Index2<RightCoord> rightCoord,
            Index2<LevelSet> levelIndex, AssetBundleManager assetBundleManager)
            : base(puzzleGameObject, rightCoord, levelIndex, PuzzleTileRender.PrefabType.Simple,
                PuzzleTileRender.MaterialType.Unlit, assetBundleManager)
        {
        }


        public void Init(Index2<RealCoord> currentCoord)
        {
            CurrentCoord = currentCoord;
            SetCurrentPosition(currentCoord.GetPositionLocal(PuzzleHelper.LayerTile));
        }

        /// <summary>
        /// CurrentCoord is updated at once, so it already names the destination while the animation
        /// still runs.
        /// </summary>
        public void MoveTo(Index2<RealCoord> fromTileCoord, Index2<RealCoord> toTileCoord, float moveZ)
        {
            MoveZ = moveZ;
            FromCoord = fromTileCoord;
            CurrentCoord = toTileCoord;
            MoveAnimator.Start();
        }

        public void OnUpdate(float elapse)
        {
            MoveAnimator.OnUpdate(elapse);
            if (MoveAnimator.InProgress)
            {
                var from = FromCoord.GetPositionLocal(MoveZ);
                GameObject.transform.localPosition = from;
                var to = CurrentCoord.GetPositionLocal(MoveZ);
                GameObject.transform.localPosition = to;
                // Progress is reshaped by Helper.Cos before it is used as the blend factor between
                // the start and end positions.
                SetCurrentPosition(RenderHelper.Interpolate(Helper.Cos(MoveAnimator.Progress), from, to));
            }

            if (MoveAnimator.Finished)
            {
                // When the animator finishes, the tile leaves the moving depth and rests on the
                // normal tile layer at its destination.
                SetCurrentPosition(CurrentCoord.GetPositionLocal(PuzzleHelper.LayerTile));
            }
        }
    }
}
