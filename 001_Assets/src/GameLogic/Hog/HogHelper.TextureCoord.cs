using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
	public static partial class HogHelper
	{
		/// <summary>
		/// Picks which corners get 0 and 1 so the texture can be flipped. Index 1 flips X, index 2
		/// flips Y, and index 3 flips both.
		/// </summary>
		private static void GetMaterialTextureCoordSingle(ParamValueVariant mirrorValue, out Vector2 corner1, out Vector2 corner2)
		{
			GetPart(mirrorValue, out var index, out _);
			var mirrorX = index % 2 == 1;
			var mirrorY = index / 2 == 1;
			corner1 = new Vector2(mirrorX ? 1f : 0f, mirrorY ? 1f : 0f);
			corner2 = new Vector2(mirrorX ? 0f : 1f, mirrorY ? 0f : 1f);
		}

		private static void GetMaterialTextureCoordSplit(ParamValueVariant value, SplitHogMode splitHogMode, out Vector2 corner1, out Vector2 corner2)
		{
			GetPart(value, out var index, out var count);
			corner1 = GetCoord(splitHogMode, 0f, (float)index / count);
			corner2 = GetCoord(splitHogMode, 1f, (float)(index + 1) / count);
		}

		private static void GetMaterialTextureCoordSplitCross(ParamValueVariant value, out Vector2 corner1, out Vector2 corner2)
		{
			GetPart(value, out var index, out var count);
			if (count == 1)
			{
				corner1 = new Vector2(0f, 0f);
				corner2 = new Vector2(1f, 1f);
				return;
			}

			// Four parts form a 2x2 grid of quarters, so index 3 maps to (0.5,0.5)-(1,1).
			corner1 = new Vector2(index % 2 * 0.5f, index / 2 * 0.5f);
			corner2 = corner1 + new Vector2(0.5f, 0.5f);
		}

		/// <summary>
		/// Decodes a position value into a slot index and a group size. Value 1 gives count 1;
		/// values 2–3 give count 2; 4–6 give count 3; 7–10 give count 4. For example, 5 gives count
		/// 3 and index 5-1-3=1.
		/// </summary>
		private static void GetPart(ParamValueVariant value, out int index, out int count)
		{
			var number = (int)value;
			count = number < 2 ? 1 : number < 4 ? 2 : number < 7 ? 3 : 4;
			index = number - 1 - count * (count - 1) / 2;
		}
	}
}
