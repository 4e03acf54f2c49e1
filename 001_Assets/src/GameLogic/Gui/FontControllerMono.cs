/*
 * Applies a chosen font and size to the UI Text on the same GameObject. Init runs at Start or at
 * the first SetSize, whichever comes first, and the Inited flag keeps it from running twice.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace GameLogic
{
	public class FontControllerMono : MonoBehaviour
	{
		private Text Text;
		public FontType FontType;
		public int Size;
		bool Inited;

		private void Start()
		{
			Init();
		}

		private void Init()
		{
			if (!Inited)
			{
				Text = RenderHelper.GetComponentReliable<UnityEngine.UI.Text>(gameObject);
				Text.font = LoadFont();
				Text.fontSize = Size;
				Inited = true;
			}
		}

		private Font LoadFont()
		{
			switch (FontType)
			{
				case FontType.TextSmall:
					return RenderHelper.LoadFont("Font/Lato-BlackItalic-small");
				case FontType.TextMedium:
					return RenderHelper.LoadFont("Font/Lato-BlackItalic-medium");
				case FontType.Number:
					return RenderHelper.LoadFont("Font/Lato-Black-numbers");
				default:
					// Any FontType value not listed above throws.
					throw new ImpossibleCaseException();
			}
		}

		public void SetSize(int size)
		{
			// If called before Start, Init first applies the old Size, and the new size then
			// overwrites it.
			if (!Inited) Init();
			Size = size;
			Text.fontSize = size;
		}
	}
}
