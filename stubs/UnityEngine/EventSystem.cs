// Stand-in for UnityEngine.EventSystems: UIBehaviour, EventSystem (the selected object), EventTrigger and event data.
using System.Collections.Generic;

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

		public GameObject currentSelectedGameObject => selected == null ? null : selected;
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
