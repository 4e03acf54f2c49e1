/*
 * Draws one tile of the diagonal-swap puzzle and animates it to new positions through a
 * MoveableVector3. Init sets the position directly. MoveTo records the new position, offsets the
 * current one along z and starts a move to the destination on the mirror tile layer. OnUpdate
 * advances the move and applies it each frame.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle9TileRender : PuzzleTileRender
    {
        private readonly MoveableVector3 Position = new MoveableVector3();
        public RealCoord SetInfoRealCoord;
        public Index2<RealCoord> RealCoord;

        public Puzzle9TileRender(GameObject puzzleGameObject, Index2<RightCoord> rightCoord, Index2<LevelSet> levelIndex,
            AssetBundleManager assetBundleManager)
            : base(puzzleGameObject, rightCoord, levelIndex, PuzzleTileRender.PrefabType.Mirror,
                PuzzleTileRender.MaterialType.Unlit, assetBundleManager)
        {
        }

        public void Init(RealCoord setInfoRealCoord, Index2<RealCoord> realCoord)
        {
            SetInfoRealCoord = setInfoRealCoord;
            RealCoord = realCoord;
            Position.Set(realCoord.GetPositionLocal(PuzzleHelper.LayerTileMirror));
        }

        public void MoveTo(Index2<RealCoord> realCoord, bool first)
        {
            // RealCoord changes at once, so lookups by position find the tile at its destination
            // while it is still moving.
            this.RealCoord = realCoord;
            if (first)
            {
                Position.Set(Position.Current + new Vector3(0f, 0f, -2f));
            }
            else
            {
                Position.Set(Position.Current + new Vector3(0f, 0f, -1f));
            }

            Position.MoveWithConstTime(realCoord.GetPositionLocal(PuzzleHelper.LayerTileMirror),
                3f, Utils.Helper.Slow, MoveableProcessType.Process);
        }


        public void OnUpdate(float elapse)
        {
            Position.OnUpdate(elapse);
            SetCurrentPosition(Position.Current);
        }
    }
}
