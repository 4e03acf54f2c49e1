/*
 * A static picking object for one board cell: a prefab instance parented to the puzzle at unit
 * scale, named after its coordinates and placed at that cell's position on layer 0. Its position,
 * rotation and scale are set once in the constructor and never change afterwards, so it marks a
 * board cell rather than following a moving tile.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class Puzzle4TileColliderRender : IPuzzleTileRender
    {
        public readonly Index2<RealCoord> RealPosition;

        public Puzzle4TileColliderRender(Index2<RealCoord> realPosition, GameObject puzzleGameObject)
        {
            RealPosition = realPosition;
            GameObject = RenderHelper.CreateGameObject("Puzzle/PuzzleTileColliderPref");
            GameObject.transform.SetParent(puzzleGameObject.transform);
            GameObject.transform.localScale = RenderHelper.FloatToScale(1f);
            CurrentScale = RenderHelper.FloatToScale(1f);
            GameObject.name = string.Format("TileCollider_{0}_{1}", RealPosition.Value1, RealPosition.Value2);
            CurrentPosition = PuzzleHelper.GetPositionLocal<RealCoord>(realPosition, 0f);
            GameObject.transform.localPosition = CurrentPosition;
            CurrentRotation = Quaternion.identity;
        }

        public GameObject GameObject { get; private set; }

        public Vector3 CurrentPosition { get; private set; }

        public Quaternion CurrentRotation { get; private set; }

        public Vector3 CurrentScale { get; private set; }
    }
}
