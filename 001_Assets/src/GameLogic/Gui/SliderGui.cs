/*
 * Wraps a slider object. It wraps the child named Button, builds a SliderController for it, and
 * registers the controller as that button's drag listener, so drag start and end events reach the
 * controller. SlidePosition and SetDragAction pass straight through to the controller. OnUpdate
 * must be called each frame, because dragging is processed there.
 */
using System;

namespace GameLogic
{
 public class SliderGui : GameObjectGui
 {
  private readonly SliderButtonGui Button;
  private readonly SliderController SliderController;

	  public SliderGui(float minValue, float maxValue, SliderController.SliderControllerType type, UnityEngine.GameObject gameObject)
   : base(gameObject)
  {
   Button = new SliderButtonGui(GetChild("Button"));
   this.SliderController = new SliderController(Button, minValue, maxValue, type);
   Button.SetDragListener(SliderController);
  }

  public float SlidePosition
  {
   get { return SliderController.SlidePosition; }
   set { SliderController.SlidePosition = value; }
  }

  public void OnUpdate(float elapse)
  {
   Button.OnUpdate(elapse);
   this.SliderController.OnUpdate(elapse);
  }

  public void SetDragAction(Action<float> onDragStartAction,
   Action<float> onDragProcessAction,
   Action<float> onDragEndAction)
  {
   this.SliderController.SetDragAction(onDragStartAction, onDragProcessAction, onDragEndAction);
  }
 }
}
