/*
 * Controls the visibility of an item's scene object and of an optional companion object found
 * under the same name plus "_bad". When the companion has renderers, Show first turns the
 * companion off, and OnUpdate calls ShowMainObject once the companion's value reaches zero;
 * without them, the main object is shown at once. OnUpdate advances both values every frame and
 * pushes them to renderer colors only when they change. Showing the main object spawns a star
 * effect at each "center" child and plays a sound.
 */
using System.Collections.Generic;
using System.Linq;
using Utils;

namespace GameLogic {
	public class ItemRender {
		private const int MaxItemCenterCount = 3;

		private readonly UnityEngine.GameObject GameObject;
		private readonly UnityEngine.GameObject GameObjectBad;
		private readonly UnityEngine.SpriteRenderer SpriteRenderer;
		private readonly UnityEngine.SpriteRenderer[] BadSpriteRendererList;
		private readonly UnityEngine.MeshRenderer[] BadMeshRendererList;
		private readonly MoveableBool Visible = new MoveableBool(false);
		private readonly MoveableBool VisibleBad = new MoveableBool(false);
		private VersionFloat01 VisibleVersion = new VersionFloat01();
		private VersionFloat01 VisibleBadVersion = new VersionFloat01();
		private readonly List<UnityEngine.GameObject> CenterGameObjectList = new List<UnityEngine.GameObject>();

		public ItemRender(string gameObjectName) {
			GameObject = RenderHelper.Find(gameObjectName);
			GameObjectBad = RenderHelper.Find(gameObjectName + "_bad");
			if (GameObjectBad != null) {
				BadSpriteRendererList = GameObjectBad.GetComponentsInChildren<UnityEngine.SpriteRenderer>();
				BadMeshRendererList = GameObjectBad.GetComponentsInChildren<UnityEngine.MeshRenderer>();
			}
			// Collects the effect anchors: index 0 looks for "center", index 1 for "center2" and
			// index 2 for "center3". Missing ones are skipped, but at least one must exist or the
			// constructor throws.
			foreach (var index in Helper.Traverse(MaxItemCenterCount)) {
				var childMaybe = GameObject.GetChildMaybe("center" + (index > 0 ? (index + 1).ToString() : string.Empty));
				if (childMaybe.IsJust) {
					CenterGameObjectList.Add(childMaybe.Value);
				}
			}
			if (!CenterGameObjectList.Any()) {
				throw new System.Exception(string.Format("There is on center in object '{0}'", gameObjectName));
			}
			SpriteRenderer = GameObject.GetComponent<UnityEngine.SpriteRenderer>();
		}

		/// <summary>
		/// Sets both values with Skip and in opposite states, e.g. true gives main visible and
		/// companion hidden.
		/// </summary>
		public void SetVisible(bool visible) {
			Visible.Set(visible, MoveableProcessType.Skip);
			VisibleBad.Set(!visible, MoveableProcessType.Skip);
		}

		public void Show() {
			if (BadSpriteRendererList != null) {
				HideBadObject();
			} else {
				ShowMainObject();
			}
		}

		private void HideBadObject() {
			VisibleBad.Set(false, MoveableProcessType.Process);
		}

		private void ShowMainObject() {
			Visible.Set(true, MoveableProcessType.Process);
			foreach (var centerGameObject in CenterGameObjectList) {
                // Each effect is placed at its center moved by -1 on z.
                F3DHelper.CreateStarScatter(0, null, centerGameObject.transform.position - new UnityEngine.Vector3(0f, 0f, 1f));
			}
			SoundManager.Instance.Play(DataBaseLib.SoundType.HogShowItem);
		}

		public void OnUpdate(float elapse) {
			Visible.OnUpdate(elapse);
			VisibleBad.OnUpdate(elapse);
			VisibleVersion.Set(Visible.ValueFloat);
			VisibleBadVersion.Set(VisibleBad.ValueFloat);

			if (VisibleVersion.Changed) {
				SpriteRenderer.color = RenderHelper.WhiteColor(VisibleVersion.CurrentValue);
				SpriteRenderer.gameObject.SetActive(Visible.NoZero());
			}

			if (VisibleBadVersion.Changed && BadSpriteRendererList != null) {
				foreach (var spriteRenderer in BadSpriteRendererList) {
					spriteRenderer.color = RenderHelper.WhiteColor(VisibleBadVersion.CurrentValue);
				}
				foreach (var meshRenderer in BadMeshRendererList) {
					meshRenderer.material.SetColor("_TintColor", RenderHelper.GreyColor(0.5f, VisibleBadVersion.CurrentValue));
				}
			}

			// Fires once when the companion's value becomes zero, which is how Show on an item
			// with a companion ends with the main object appearing.
			if (VisibleBad.IsZeroVersion.BecomeTrue()) {
				ShowMainObject();
			}
		}

		public bool IsShown() {
			return Visible.IsOne();
		}
	}
}
