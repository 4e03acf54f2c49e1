/*
 * Finds the Hog scene's camera, three scene canvases and HogCenter object by name, sizes and
 * scales each canvas with GridScale, and shrinks HogCenter. It then builds a linear space on
 * HogCenter and a map into it from the global space. All lookups run in the constructor, so the
 * named objects must already exist in the loaded scene.
 */
using UnityEngine;

namespace GameLogic {
	public class HogSceneHierarchy : SceneHierarchy {
		public readonly Camera Camera2;
		public readonly Canvas SceneCanvas1;
		public readonly Canvas SceneCanvas2;
		public readonly Canvas SceneCanvas3;
		public readonly GameObject HogCenter;
		public HogCenterLinearSpace3 HogCenterLinearSpace3;
		public BilinearMap3<GlobalLinearSpace3, HogCenterLinearSpace3> GlobalToHogCenter;

		public HogSceneHierarchy() {
			Camera2 = RenderHelper.Find("Camera").GetComponent<Camera>();
			SceneCanvas1 = Canvas.Find("SceneCanvas1");
			SceneCanvas1.SetRealSize();
			SceneCanvas1.SetScale(GridScale);
			SceneCanvas2 = Canvas.Find("SceneCanvas2");
			SceneCanvas2.SetRealSize();
			SceneCanvas2.SetScale(GridScale);
			SceneCanvas3 = Canvas.Find("SceneCanvas3");
			SceneCanvas3.SetRealSize();
			SceneCanvas3.SetScale(GridScale);
			HogCenter = RenderHelper.Find("HogCenter");
			HogCenter.transform.localScale = new Vector3(0.005f, 0.005f, 1);
			HogCenterLinearSpace3 = new HogCenterLinearSpace3(HogCenter);
			// Uses the HogCenter space built on the previous line as its target.
			GlobalToHogCenter = new BilinearMap3<GlobalLinearSpace3, HogCenterLinearSpace3>(SetInfoHelper.GlobalLinearSpace3, HogCenterLinearSpace3);
		}
	}
}
