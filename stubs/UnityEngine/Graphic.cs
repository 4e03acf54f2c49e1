// Stand-in for UnityEngine.UI: Graphic, Text, Image, Selectable, Button, InputField and CanvasScaler.
using System;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public Font font { get; set; }

		string[] Lines => this.text.Split('\n');
		/// <summary>
		/// Estimated from the character count and font size, while Unity measures the laid-out text
		/// with its font.
		/// </summary>
		public float preferredWidth => this.Lines.Max(l => l.Length) * this.fontSize * 0.55f;
		public float preferredHeight => this.Lines.Length * this.fontSize * 1.15f;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;

		public void Select() => EventSystem.selected = this.gameObject;
	}

	public class Button : Selectable
	{
		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

		public class ButtonClickedEvent : Events.UnityEvent
		{
		}
	}

	public class InputField : Selectable
	{
		public string text { get; set; } = "";
		public int caretPosition { get; set; }
		public SubmitEvent onEndEdit { get; } = new SubmitEvent();

		public class SubmitEvent : Events.UnityEvent<string>
		{
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		public Vector2 referenceResolution { get; set; } = new Vector2(1920, 1080);
		public float scaleFactor { get; set; } = 1;
	}
}
