/*
 * Effect process in the PuzzleSimple group holding a map from each right row to a real row; the
 * caller's dictionary is stored, not copied.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
    public class Puzzle6MoveRowFxProcess: FxProcess
    {
        public readonly Dictionary<Index1<RightRow>, Index1<RealRow>> List;

        public Puzzle6MoveRowFxProcess(Dictionary<Index1<RightRow>, Index1<RealRow>> list)
            : base(GroupType.PuzzleSimple)
        {
            List = list;
        }

        /// <summary>
        /// Static factory with the same effect as the constructor, usable as a method group where a
        /// delegate is expected.
        /// </summary>
        public static Puzzle6MoveRowFxProcess Constructor(
            Dictionary<Index1<RightRow>, Index1<RealRow>> list)
        {
            return new Puzzle6MoveRowFxProcess(list);
        }
    }
}
