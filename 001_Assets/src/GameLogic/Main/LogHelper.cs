/*
 * Extension methods that format Unity vectors for logs; for example, a Vector2 of (1.5, 2) gives
 * "[1.5, 2]", with numbers formatted in the current culture.
 */
using UnityEngine;

namespace GameLogic
{
	public static class LogHelper
	{
		public static string Log(this Vector2 vector)
		{
			return string.Format("[{0}, {1}]", vector.x, vector.y);
		}

		public static string Log(this Vector3 vector)
		{
			return string.Format("[{0}, {1}, {2}]", vector.x, vector.y, vector.z);
		}

		public static string Log(this Vector4 vector)
		{
			return string.Format("[{0}, {1}, {2}, {3}]", vector.x, vector.y, vector.z, vector.w);
		}
	}
}
