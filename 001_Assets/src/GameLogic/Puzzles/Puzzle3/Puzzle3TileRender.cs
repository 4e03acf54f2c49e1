/*
 * Draws one rotation-puzzle tile, turning it about Z by an animated cyclic direction value that
 * Init sets and Rotate shifts.
 */
using Utils;
using UnityEngine;

namespace GameLogic
{
    public class Puzzle3TileRender : PuzzleTileRender
    {
        /// <summary>
        /// Built from DirectionCount and 360. OnUpdate applies its CurrentFloat directly as
        /// degrees.
        /// </summary>
        private readonly MoveableIntCycle Direction = new MoveableIntCycle(Puzzle3Progress.DirectionCount, 360);

        public Puzzle3TileRender(GameObject puzzleGameObject, Index2<RightCoord> rightCoord,
            Index2<LevelSet> levelIndex, AssetBundleManager assetBundleManager)
            : base(puzzleGameObject, rightCoord, levelIndex, PrefabType.Simple, MaterialType.Unlit, assetBundleManager)
        {
            SetCurrentPosition(PuzzleHelper.GetPositionLocal(rightCoord));
        }

        public void Init(int direction)
        {
            Direction.Set(direction);
        }

        public void Rotate(int change)
        {
            Direction.Shift(change, 3, Utils.Helper.Slow);
        }

        public void OnUpdate(float elapse)
        {
            Direction.OnUpdate(elapse);
            // The angle is applied negated about Z on every frame, so the transform always matches
            // the animated value.
            GameObject.transform.localRotation = Quaternion.Euler(0, 0, -Direction.CurrentFloat);
        }
    }
}
