/*
 * Holds an inspector-set list of colors looked up by index. An index out of range throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
	public class ColorListMono : MonoBehaviour
	{
		public List<Color> ColorList;

		public Color GetColor(int index)
		{
			return ColorList[index];
		}

	}
}
