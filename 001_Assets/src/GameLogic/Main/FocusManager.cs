/*
 * Tracks which scene button has focus each frame: OnFrameStart clears it, buttons claim it through
 * SetFocused, and OnFrameEnd keeps the result for IsFocused and clicks it on a left mouse press.
 */
using UnityEngine;


namespace GameLogic
{
	public class FocusManager
	{
		SceneButtonGui
			PrevFocusedSceneButton,
			FocusedSceneButton;

		public FocusManager()
		{}

		public void OnFrameStart()
		{
			FocusedSceneButton = null;
		}
		public void OnFrameEnd()
		{
			PrevFocusedSceneButton = FocusedSceneButton;
			if (FocusedSceneButton != null && Input.GetMouseButtonDown(0))
			{
				FocusedSceneButton.FireClick();
			}
		}

		public void SetFocused(SceneButtonGui sceneButton)
		{
			FocusedSceneButton = sceneButton;
		}

		public bool IsFocused(SceneButtonGui sceneButton)
		{
			return sceneButton == PrevFocusedSceneButton;
		}
	}
}
