// Stand-in for UnityEngine.EventSystems: UIBehaviour, EventSystem (the selected object, drags sent to the EventTrigger under the pointer), EventTrigger and event data.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, BeginDrag = 13, EndDrag = 14 }

	public abstract class AbstractEventData
	{
	}

	public class BaseEventData : AbstractEventData
	{
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class EventSystem : UIBehaviour
	{
		internal static GameObject selected;
		internal static EventTrigger dragged;

		public GameObject currentSelectedGameObject => selected == null ? null : selected;

		internal static void Update()
		{
			// BeginDrag goes out on the mouse press, without Unity's drag threshold, and
			// PointerEnter or PointerExit are never sent.
			if (Input.GetMouseButtonDown(0))
				Send(dragged = EngineHost.Live<EventTrigger>().LastOrDefault(t => t.triggers.Any(e => e.eventID == EventTriggerType.BeginDrag) && EngineHost.Under(t.gameObject, Input.mousePosition)), EventTriggerType.BeginDrag);
			if (Input.GetMouseButtonUp(0))
			{
				Send(dragged, EventTriggerType.EndDrag);
				dragged = null;
			}
		}

		static void Send(EventTrigger trigger, EventTriggerType type)
		{
			foreach (var entry in trigger?.triggers.Where(e => e.eventID == type) ?? Enumerable.Empty<EventTrigger.Entry>())
				entry.callback.Invoke(new BaseEventData());
		}
	}

	public class EventTrigger : MonoBehaviour
	{
		public List<Entry> triggers { get; } = new List<Entry>();

		public class TriggerEvent : Events.UnityEvent<BaseEventData>
		{
		}

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}
	}
}
