/*
 * Groups three score bonuses whose sum is the total.
 */
namespace GameLogic
{
    public struct ScoreInfo
    {
        public int ItemBonus;
        public int HintBonus;
        public int TimeBonus;

        public int Total => ItemBonus + HintBonus + TimeBonus;
    }
}
