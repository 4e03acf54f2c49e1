/*
 * Holds the button from the latest start-over call; any end-over call clears it, whichever button
 * is passed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace GameLogic
{
	public class EventSystemSingleton
	{
		public ButtonGui OverButtonGui { get; private set; }

		public void OnButtonStartOver(ButtonGui buttonGui)
		{
			OverButtonGui = buttonGui;
		}
		public void OnButtonEndOver(ButtonGui buttonGui)
		{
			OverButtonGui = null;
		}
	}
}
