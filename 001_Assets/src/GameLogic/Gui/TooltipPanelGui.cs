/*
 * Shows a fading text tooltip near a screen point. Show sets the text, stores the point, restarts
 * the fade from zero and flags a resize. The next OnUpdate sizes the panel to the text's preferred
 * width and places it, so layout always happens one update after the text is set. Any left mouse
 * press starts hiding it again.
 */
using System.Linq;
using UnityEngine;
using Utils;

namespace GameLogic
{
	public class TooltipPanelGui : GameObjectGui
	{
		public const int Height = 250;
		public const int OffsetX = 50;
		public const int OffsetY = 50;
		public float Width = 1000;

		private readonly MoveableBool Visible = new MoveableBool(false);

		private readonly TextGui Text;
		private bool NeedRefreshSize;

		private XVector2<RealScreenSpace> Position;

		public TooltipPanelGui(GameObject gameObject)
			: base(gameObject)
		{
			Text = new TextGui(GetChild("Text"));
			Visible.SetSpeed(5);
		}

		public static TooltipPanelGui Create(GameObject parent)
		{
			var ret = new TooltipPanelGui(RenderHelper.CreateGameObject("Gui/TooltipPanelGui"));
			ret.SetParent(parent);
			return ret;
		}

		public void OnUpdate(float elapse)
		{
			var width = Text.GetPreferredWidth();

			Visible.OnUpdate(elapse);
			SetCanvasGroupAlpha(Visible.ValueFloat);

			if (NeedRefreshSize)
			{
				NeedRefreshSize = false;
				RefreshSize();
			}

			if (Input.GetMouseButtonDown(0))
				Hide();
		}

		public bool Hidden()
		{
			return Visible.IsZero();
		}

		public void Hide()
		{
			Visible.Set(false);
		}

		public void Show(string text, XVector2<RealScreenSpace> position)
		{
			Text.SetSize(new XVectorDelta2<VirtualScreenSpace>(10000, 10000));
			Text.SetText(text);
			Position = position;
			NeedRefreshSize = true;
			// Jumping to hidden and then targeting visible restarts the fade from zero, even if a
			// tooltip was already showing.
			Visible.Set(false, MoveableProcessType.Skip);
			Visible.Set(true);
			SetCanvasGroupAlpha(0);
		}

		private void RefreshSize()
		{
			var width = Text.GetPreferredWidth();
			// The panel is 200 wider than the text; for example, text 600 wide gives a panel of
			// 800 by 250.
			Width = width + 200;
			var size = new XVectorDelta2<VirtualScreenSpace>(Width, Height);

			SetSize(size);

			var virtualPosition = LinearSpaceHelper.RealToVirtualMap.Map(Position);
			// The panel starts centred across the virtual screen with its bottom edge at the
			// point's height, then shifts sideways only as far as needed to reach the point. For
			// example, on a 1920-wide screen an 800-wide panel has its left edge at 560; a point
			// at x 300 moves the centre to 700, so the left edge lands on 300.
			var pos = new XVector2<VirtualScreenSpace>(LinearSpaceHelper.VirtualScreenSpace.Width / 2,
				virtualPosition.Y + Height / 2);
			var leftBottom = pos - size / 2;
			var rightTop = pos + size / 2;

			if (leftBottom.X > virtualPosition.X)
			{
				var delta = leftBottom.X - virtualPosition.X;
				pos += new XVectorDelta2<VirtualScreenSpace>(-delta, 0);
			}

			if (rightTop.X < virtualPosition.X)
			{
				var delta = rightTop.X - virtualPosition.X;
				pos += new XVectorDelta2<VirtualScreenSpace>(-delta, 0);
			}

			// Pushes the panel down so its top edge stays OffsetY below the top of the virtual
			// screen.
			if (rightTop.Y > LinearSpaceHelper.VirtualScreenSpace.Height - OffsetY)
			{
				var delta = rightTop.Y - (LinearSpaceHelper.VirtualScreenSpace.Height - OffsetY);
				pos += new XVectorDelta2<VirtualScreenSpace>(0, -delta);
			}

			Visible.Set(true);

			// The final centre is stored back in real screen space and applied as the global
			// position.
			Position = LinearSpaceHelper.RealToVirtualMap.BackMap(pos);
			SetGlobalPosition(Position);
		}
	}
}
