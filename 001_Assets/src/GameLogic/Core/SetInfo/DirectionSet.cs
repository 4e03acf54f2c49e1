using UnityEngine;

namespace GameLogic
{
    public class DirectionSet: SetInfo1<DirectionSet>
    {
        public DirectionSet()
            : base(4, 0)
        {
        }
    }
}
