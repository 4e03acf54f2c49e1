/*
 * Describes an item image as a texture name and a rectangle between two corners in texture
 * coordinates. The rectangle can be given directly, as the whole texture, or as one grid cell.
 */
namespace GameLogic
{
	using UnityEngine;

	public class ItemTemplate
	{
		/// <summary>
		/// Stays at -1 until it is assigned.
		/// </summary>
		public int AtlasIndex = -1;

		public readonly string TextureName;

		public readonly Vector2 Corner1;

		public readonly Vector2 Corner2;

		public ItemTemplate(string textureName, Vector2 corner1, Vector2 corner2)
		{
			this.TextureName = textureName;
			this.Corner1 = corner1;
			this.Corner2 = corner2;
		}

		public ItemTemplate(string textureName) : this(textureName, Vector2.zero, new Vector2(1, 1))
		{
		}

		/// <summary>
		/// Example: row 1, column 2 of a 4x4 grid spans (0.5,0.25) to (0.75,0.5).
		/// </summary>
		public ItemTemplate(string textureName, int row, int column, int rowCount, int columnCount) : this(textureName, new Vector2(GetCoord(column, columnCount), GetCoord(row, rowCount)), new Vector2(GetCoord(column + 1, columnCount), GetCoord(row + 1, rowCount)))
		{
		}

		private static float GetCoord(int value, int max)
		{
			return (float) value / max;
		}
	}
}
