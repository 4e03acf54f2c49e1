/*
 * Constants for laying out the puzzle grid: group and cell spacing, a grid Z, and layer offsets
 * counted from LayerLine up to LayerLineCounter. It also holds a Vector3 absolute-value extension.
 */
namespace GameLogic
{
    using UnityEngine;

    public static class GridHelper
    {
        public const float SwitchColorSpeed = 2;

        public const float GroupStepX = 0.55f;
        public const float GroupStepY = 0.48f;

        public const float CellSizeX = 0.76f;
        public const float CellSizeY = 0.73f;

        public const float LayerLine = 0;
        public const float LayerCellEmpty = 0;
        public const float LayerCross = LayerLine + 0.1f;
        public const float LayerLineSpecular = LayerLine + 0.2f;
        public const float LayerCellDot = LayerLine + 0.5f;
        public const float LayerCellMistake = LayerLine + 0.6f;
        public const float LayerLight = LayerLine + 0.7f;
        public const float LayerCellColor = LayerLine + 1f;
        public const float LayerCellUnknown = LayerLine + 1.1f;
        public const float LayerCellTarget = LayerLine + 1.2f;
        /// <summary>
        /// This equals LayerCellColor, and LayerCellEmpty equals LayerLine, so each of those pairs
        /// shares one layer value.
        /// </summary>
        public const float LayerGroupProgress = LayerLine + 1f;
        public const float LayerCellCounter = LayerLine + 2f;
        public const float LayerBorderArrow = LayerLine + 4;
        public const float LayerBorder = LayerLine + 4.1f;
        public const float LayerExplosion = LayerLine + 4.2f;
        public const float LayerBonus = LayerLine + 4.3f;
        public const float LayerFigureFx = LayerLine + 4.4f;

        public const float LayerLineCounter = LayerLine + 5;

        public const float GridZ = -5;

        /// <summary>
        /// Takes the absolute value of each component: (-1, 2, -3) becomes (1, 2, 3).
        /// </summary>
        public static Vector3 AbsVector3(this Vector3 vector)
        {
            return new Vector3(Mathf.Abs(vector.x), Mathf.Abs(vector.y), Mathf.Abs(vector.z));
        }
    }
}
