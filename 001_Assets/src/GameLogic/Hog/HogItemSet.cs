/*
 * Declares the item set type, passing 3 and 0 to its base.
 */
using UnityEngine;

namespace GameLogic {
	public class HogItemSet : SetInfo1<HogItemSet> {
		public HogItemSet() : base(3, 0) {}
	}
}
