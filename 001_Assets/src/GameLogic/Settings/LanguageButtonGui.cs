/*
 * One language flag button, built from a prefab under a parent and placed in the row according to
 * its index.
 */
using System;
using DataBaseLib;
using UnityEngine;
using UnityEngine.Events;

namespace GameLogic
{
	public class LanguageButtonGui : ButtonGui
	{
		public readonly string LanguageId;

		public readonly int Index;

		public LanguageButtonGui(int index, string languageId, Vector2 position, GameObject gameObject)
			:
			base(gameObject)
		{
			this.Index = index;
			this.LanguageId = languageId;
			this.SetLocalPosition(new XVector2<VirtualScreenSpace>(position));
		}

		public static LanguageButtonGui Create(int index, string languageId, Vector2 position, GameObjectGui parent)
		{
			var gameObject = RenderHelper.CreateGameObject(Packages.LanguageButtonGui.Path);
			var languageButtonGui = new LanguageButtonGui(index, languageId, position, gameObject);
			languageButtonGui.SetParent(parent);
			return languageButtonGui;
		}

		public static Vector2 GetPosition(float index)
		{
			// Slots are 230 units apart on x, and the float argument lets callers place things
			// between slots; for example, 1.5 gives (345, 0).
			return new Vector2(230f * index, 0f);
		}
	}
}
