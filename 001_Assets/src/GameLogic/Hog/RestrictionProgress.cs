/*
 * Holds the item template that a restriction refers to.
 */
using UnityEngine;

namespace GameLogic
{
    public class RestrictionProgress
    {
        public ItemTemplate ItemTemplate;
    }
}
