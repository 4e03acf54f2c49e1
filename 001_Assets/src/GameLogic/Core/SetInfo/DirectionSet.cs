/*
 * Index set of directions: GameplayHelper.DirectionCount entries, start index 0.
 */
using UnityEngine;

namespace GameLogic
{
    public class DirectionSet: SetInfo1<DirectionSet>
    {
        public DirectionSet()
            : base(GameplayHelper.DirectionCount, 0)
        {
        }
    }
}
