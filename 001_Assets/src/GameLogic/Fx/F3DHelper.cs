/*
 * Creates effect objects from prefabs. Each prefab path is the Forge3d prefab folder plus a name
 * and a type number, so StarScatter with type 2 loads the folder plus StarScatter2.
 */
using UnityEngine;

namespace GameLogic
{
	public static class F3DHelper
	{
		/// <summary>
		/// Keeps world position when reparenting, then sets the world position. A null transform
		/// leaves the object at the scene root.
		/// </summary>
		public static IFxObject CreateStarScatter(int type, Transform transform, Vector3 position)
		{
			var fxObject = new F3DFxObject(PathHelper.Forge3dPrefab + "StarScatter" + type);
			fxObject.GameObject.transform.SetParent(transform);
			fxObject.GameObject.transform.position = position;
			return fxObject;
		}

		/// <summary>
		/// Reparents without keeping world position, so the position given is local to the parent.
		/// </summary>
		public static IFxObject CreateFireworks(int type, GameObject parent, Vector3 position)
		{
			var fxObject = new F3DFxObject(PathHelper.Forge3dPrefab + "Fireworks" + type);
			fxObject.GameObject.transform.SetParent(parent.transform, false);
			fxObject.GameObject.transform.localPosition = position;
			return fxObject;
		}

		public static GameObject CreateTrail()
		{
			return RenderHelper.CreateGameObject(PathHelper.Forge3dPrefab + "Trail");
		}
	}
}
