/*
 * Provides developer-only tools, switched on once at construction when developers.txt exists under
 * the streaming assets folder. OnUpdate must run every frame: it counts frames for an FPS figure,
 * reads the F1, F3 and F5 keys, and checks for the held C-H-E-A-T combination. OnGui then draws
 * the current State's cheat menu and the FPS label from the flags that OnUpdate toggled. Other
 * code reads cheat keys through GetCheatKey and GetCheatKeyDown, which return false whenever
 * cheats are off.
 */
using System;
using System.IO;
using UnityEngine;

namespace GameLogic
{
	public class CheatManager
	{
		private readonly bool CheatEnabled;
		public bool SuperCheatEnabled
		{
			get; private set;
		}
		private int Fps;
		private int FpsCurrent;
		private bool FpsEnabled;
		private DateTime LastSecond;

		private bool ShowStateMenu;

		public CheatManager()
		{
			FpsEnabled = false;
			SuperCheatEnabled = false;

			CheatEnabled = File.Exists(Application.streamingAssetsPath + "/developers.txt");
		}

		public void OnUpdate(float elapse)
		{
			if (CheatEnabled)
			{
				FpsCurrent++;
				// LastSecond starts at DateTime's default value, so the very first frame already
				// passes this test and reports Fps as 1. After that, Fps holds the frame count of
				// the last interval longer than one second.
				if (DateTime.UtcNow - LastSecond > TimeSpan.FromSeconds(1.0))
				{
					LastSecond = DateTime.UtcNow;

					Fps = FpsCurrent;
					FpsCurrent = 0;
				}

				if (Input.GetKeyDown(KeyCode.F1))
				{
					ShowStateMenu = !ShowStateMenu;
				}

				if (Input.GetKeyDown(KeyCode.F3))
				{
					FpsEnabled = !FpsEnabled;
				}

				if (Input.GetKeyDown(KeyCode.F5))
				{

					long now = DateTime.Now.Ticks;
					UnityEngine.Object.Destroy(SaveScreenshotToFile("screenshot_" + now + ".png"));

					Debug.Log("Make screen shot");
				}

				// All five keys must be held at once, and nothing sets SuperCheatEnabled back to
				// false.
				if (Input.GetKey(KeyCode.C) && Input.GetKey(KeyCode.H) && Input.GetKey(KeyCode.E) && Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.T))
				{
					SuperCheatEnabled = true;
				}
			}
		}

		public void HideCheatMenu()
		{
			ShowStateMenu = false;
		}

		public void OnGui(State state)
		{
			if (ShowStateMenu && CheatEnabled)
			{
				bool ok = state.OnCheatGui();
				if (ok)
				{
					ShowStateMenu = false;
				}
			}

			// The label depends only on FpsEnabled, which only OnUpdate can set, and only while
			// cheats are on.
			if (FpsEnabled)
			{
				GUILayout.Label("Fps: " + Fps);
			}
		}

		private static Texture2D SaveScreenshotToFile(string fileName)
		{
			Texture2D screenShot = Screenshot();
			byte[] bytes = screenShot.EncodeToPNG();
			File.WriteAllBytes(fileName, bytes);
			return screenShot;
		}

		private static Texture2D Screenshot()
		{
			int resWidthN = Camera.main.pixelWidth;
			int resHeightN = Camera.main.pixelHeight;
			Camera camera = Camera.main;

			RenderTexture rt = new RenderTexture(resWidthN, resHeightN, 32);
			camera.targetTexture = rt;
			Texture2D screenShot = new Texture2D(resWidthN, resHeightN, TextureFormat.ARGB32, false);
			camera.Render();
			RenderTexture.active = rt;
			screenShot.ReadPixels(new Rect(0, 0, resWidthN, resHeightN), 0, 0);
			screenShot.Apply();
			camera.targetTexture = null;
			RenderTexture.active = null;
			UnityEngine.Object.Destroy(rt);
			return screenShot;
		}

		public bool GetCheatKeyDown(KeyCode keyCode)
		{
			return CheatEnabled && Input.GetKeyDown(keyCode);
		}

		public bool GetCheatKey(KeyCode keyCode)
		{
			return CheatEnabled && Input.GetKey(keyCode);
		}
	}
}
