/*
 * Draws one swap-puzzle tile. Init snaps it to a real cell at tile depth. MoveTo records the start
 * cell, the target cell and a move depth, then starts a 0.5 animator. OnUpdate, called every
 * frame, interpolates between the two cells at the move depth using a cosine of the animator
 * progress. When the animator finishes, the tile snaps to the target at tile depth.
 */
using UnityEngine;
using Utils;
using DataBaseLib;
using System.Linq;

namespace GameLogic
{
    public class Puzzle1TileRender : PuzzleTileRender
    {
        readonly SimpleAnimator MoveAnimator = new SimpleAnimator(0.5f);
        public Index2<RealCoord> CurrentCoord;
        public Index2<RealCoord> FromCoord;
        float MoveZ;

        public Puzzle1TileRender(GameObject puzzleGameObject, Index2<RightCoord> rightCoord, Index2<LevelSet> levelIndex, AssetBundleManager assetBundleManager) : base(puzzleGameObject, rightCoord, levelIndex, PrefabType.Simple, MaterialType.Unlit, assetBundleManager)
        {
        }

        public void Init(Index2<RealCoord> currentCoord)
        {
            CurrentCoord = currentCoord;
            SetCurrentPosition(PuzzleHelper.GetPositionLocal(CurrentCoord, PuzzleHelper.LayerTile));
        }

        public void MoveTo(Index2<RealCoord> fromTileCoord, Index2<RealCoord> toTileCoord, float moveZ)
        {
            MoveZ = moveZ;
            FromCoord = fromTileCoord;
            // CurrentCoord takes the target at once, so a later move, such as a skip that reads
            // CurrentCoord, starts from where this move ends.
            CurrentCoord = toTileCoord;
            MoveAnimator.Start();
        }

        public void OnUpdate(float elapse)
        {
            MoveAnimator.OnUpdate(elapse);
            if (MoveAnimator.InProgress)
            {
                var from = PuzzleHelper.GetPositionLocal(FromCoord, MoveZ);
                GameObject.transform.localPosition = from;

                var to = PuzzleHelper.GetPositionLocal(CurrentCoord, MoveZ);
                GameObject.transform.localPosition = to;
                // Easing comes from feeding Helper.Cos of the animator progress to the
                // interpolation, instead of moving at a steady rate.
                SetCurrentPosition(RenderHelper.Interpolate(Helper.Cos(MoveAnimator.Progress),from,to));
            }
            if (MoveAnimator.Finished)
            {
                // On finish the tile returns from the move depth to LayerTile depth, at its target
                // cell.
                SetCurrentPosition(PuzzleHelper.GetPositionLocal(CurrentCoord, PuzzleHelper.LayerTile));
            }
        }
    }
}
