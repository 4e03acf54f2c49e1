/*
 * Adds nothing to its base. Its distinct type tags vectors such as XVector3<HogCenterLinearSpace3>
 * with this space.
 */
using UnityEngine;

namespace GameLogic {
	public class HogCenterLinearSpace3 : GameObjectLinearSpace3 {
		public HogCenterLinearSpace3(GameObject gameObject) : base(gameObject) {
		}
	}
}
