/*
 * Declares the item-group set type, passing Int32.MaxValue and 0 to its base.
 */
using System;
using DataBaseLib;
using UnityEngine;

namespace GameLogic {
	public class HogItemGroupSet : SetInfo1<HogItemGroupSet> {
		public HogItemGroupSet() : base(Int32.MaxValue, 0) {}
	}
}
