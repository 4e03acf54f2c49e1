/*
 * Shows a custom cursor object in place of the system cursor when the UseCustomCursor setting is
 * on. The constructor creates the cursor canvas from a resource, keeps it across scene loads and
 * draws the initial state. Each OnUpdate records whether the pointer is over a button according to
 * the shared EventSystemSingleton. It redraws the two cursor states when that changes and moves
 * the cursor to the mouse position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Utils;

namespace GameLogic
{
    public class CursorManager
    {
		public static EventSystemSingleton EventSystemSingleton = new EventSystemSingleton();
		private readonly SettingsManager SettingsManager;
		private UnityEngine.GameObject CursorCanvas;
		private readonly GameObjectGui CursorGui;
		private readonly GameObjectGui State1;
		private readonly GameObjectGui State2;
		private VersionBool Over = new VersionBool();

		public CursorManager(SettingsManager settingsManager)
		{
            this.SettingsManager = settingsManager;
			CursorCanvas = RenderHelper.CreateGameObject("Gui/CursorCanvas");
			Object.DontDestroyOnLoad(CursorCanvas);
			CursorGui = new GameObjectGui(RenderHelper.GetChild(CursorCanvas, "Cursor"));
			State1 = new GameObjectGui(CursorGui.GetChild("State1"));
			State2 = new GameObjectGui(CursorGui.GetChild("State2"));
			Refresh();
		}

        public bool UseCustomCursor
        {
            get
            {
                return this.SettingsManager.UseCustomCursor.Value;
            }
            // Writes the setting and immediately shows or hides the custom cursor to match.
            set
            {
                this.SettingsManager.UseCustomCursor.Value = value;
                this.Refresh();
            }
        }

        public void OnEnter()
		{
		}

		public void OnUpdate(float elapse)
		{
			Over.Set(EventSystemSingleton.OverButtonGui != null);

			if (UseCustomCursor && Over.Changed)
			{
				Refresh();
			}

			if (UseCustomCursor)
			{
				CursorGui.SetGlobalPosition(GameLogic.LinearSpaceHelper.GetMouseRealPosition());
			}
		}

		private void Refresh()
		{
			if (UseCustomCursor)
			{
				CursorCanvas.SetActive(true);
				State1.SetActive(Over.CurrentValue == false);
				State2.SetActive(Over.CurrentValue == true);
				Cursor.visible = false;
			}
			else
			{
				CursorCanvas.SetActive(false);
				Cursor.visible = true;
			}
		}
	}
}
