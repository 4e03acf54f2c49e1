/*
 * Effect process in the PuzzleSimple group holding a map from each right column to a real column;
 * the caller's dictionary is stored, not copied.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
    public class Puzzle6MoveColumnFxProcess: FxProcess
    {
        public readonly Dictionary<Index1<RightColumn>, Index1<RealColumn>> List;

        public Puzzle6MoveColumnFxProcess(Dictionary<Index1<RightColumn>, Index1<RealColumn>> list)
            : base(GroupType.PuzzleSimple)
        {
            List = list;
        }

        /// <summary>
        /// Static factory with the same effect as the constructor, usable as a method group where a
        /// delegate is expected.
        /// </summary>
        public static Puzzle6MoveColumnFxProcess Constructor(
            Dictionary<Index1<RightColumn>, Index1<RealColumn>> list)
        {
            return new Puzzle6MoveColumnFxProcess(list);
        }
    }
}
