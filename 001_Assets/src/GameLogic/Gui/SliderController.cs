/*
 * Drags a slider button along one axis and keeps a slide value in 0..1. OnStartDrag records the
 * offset between the button and the mouse in real screen space. While dragging, each OnUpdate
 * moves the button to the mouse plus that offset, reads back its local virtual position and maps X
 * or Y to a slide value. SetSlidePosition then limits, stores and places the button back on the
 * axis. The start, process and end callbacks receive the stored value.
 */
using System;
using Utils;

namespace GameLogic
{
	public class SliderController : IDragListener
	{
		public enum SliderControllerType
		{
			Horisontal = 0,
			Vertical = 1,
		}

		private readonly SliderButtonGui Button;

		private readonly SliderControllerType Type;

		private bool Drag;
		private XVector2<RealScreenSpace> StartRealPosition;
		/// <summary>
		/// Offset from the mouse to the button at drag start, so the button keeps its grab point
		/// instead of jumping to the cursor.
		/// </summary>
		private XVectorDelta2<RealScreenSpace> MouseRealDelta;

		private Action<float> OnDragStartAction;
		private Action<float> OnDragProcessAction;
		private Action<float> OnDragEndAction;

		private readonly LinearBijectionSimple Bijection;

		public float SlidePosition
		{
			get { return SlidePositionValue; }
			set { SetSlidePosition(value); }
		}

		private float SlidePositionValue;

		public SliderController(SliderButtonGui button, float minValue, float maxValue, SliderControllerType type)
		{
			Button = button;
			Type = type;
			// Used both ways: MapToSpace2 turns a local position in minValue..maxValue into a
			// slide value, and MapToSpace1 turns a slide value back into a local position.
			Bijection = new LinearBijectionSimple(minValue, maxValue, 0, 1);
		}

		#region IDragListener Members

		public void OnStartDrag()
		{
			Drag = true;
			StartRealPosition = Button.GetGlobalPositionReal();
			var mouse = LinearSpaceHelper.GetMouseRealPosition();
			MouseRealDelta = StartRealPosition - mouse;

			if (OnDragStartAction != null)
				OnDragStartAction(SlidePosition);
		}

		public void OnEndDrag()
		{
			Drag = false;
			if (OnDragEndAction != null)
				OnDragEndAction(SlidePosition);
		}

		#endregion

		public void OnUpdate(float elapse)
		{
			// Keeps the button drawn as hovered for the whole drag, even when the cursor moves off
			// it.
			Button.ForceOver = Drag;
			if (Drag)
			{
				var mouse = LinearSpaceHelper.GetMouseRealPosition();
				var realPosition = mouse + MouseRealDelta;
				Button.SetGlobalPosition(realPosition);
				var virtualPosition = Button.GetLocalVirtualPosition();
				var slidePosition = 0f;
				switch (Type)
				{
					case SliderControllerType.Horisontal:
						slidePosition = Bijection.MapToSpace2(virtualPosition.X);
						break;
					case SliderControllerType.Vertical:
						slidePosition = Bijection.MapToSpace2(virtualPosition.Y);
						break;
				}

				// Re-applying the mapped value puts the button back on the axis and inside the
				// range after the free move above.
				SetSlidePosition(slidePosition);

				if (OnDragProcessAction != null)
					OnDragProcessAction(SlidePosition);
			}
		}

		public void SetDragAction(Action<float> onDragStartAction, Action<float> onDragProcessAction,
			Action<float> onDragEndAction)
		{
			OnDragStartAction = onDragStartAction;
			OnDragProcessAction = onDragProcessAction;
			OnDragEndAction = onDragEndAction;
		}

		private void SetSlidePosition(float slidePosition)
		{
			// Limited to 0..1 here, so values set through SlidePosition from outside are bounded
			// the same way as values from dragging.
			Helper.LimitDownUp(ref slidePosition, 0, 1);
			SlidePositionValue = slidePosition;
			// The off-axis coordinate is set to 0, so the button stays on the slider's line
			// whatever the mouse did.
			var virtualPosition = default(XVector2<VirtualScreenSpace>);
			switch (Type)
			{
				case SliderControllerType.Horisontal:
					virtualPosition = new XVector2<VirtualScreenSpace>(Bijection.MapToSpace1(slidePosition), 0);
					break;
				case SliderControllerType.Vertical:
					virtualPosition = new XVector2<VirtualScreenSpace>(0, Bijection.MapToSpace1(slidePosition));
					break;
			}

			Button.SetLocalPosition(virtualPosition);
		}
	}
}
