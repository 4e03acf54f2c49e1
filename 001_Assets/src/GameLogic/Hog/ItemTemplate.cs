namespace GameLogic
{
	using UnityEngine;

	public class ItemTemplate
	{
		public int AtlasIndex = -1;

		public readonly string TextureName;

		public readonly Vector2 Coner1;

		public readonly Vector2 Coner2;

		public ItemTemplate(string textureName, Vector2 coner1, Vector2 coner2)
		{
			this.TextureName = textureName;
			this.Coner1 = coner1;
			this.Coner2 = coner2;
		}

		public ItemTemplate(string textureName) : this(textureName, Vector2.zero, new Vector2(1, 1))
		{
		}

		public ItemTemplate(string textureName, int row, int column, int rowCount, int columnCount) : this(textureName, new Vector2(GetCoord(column, columnCount), GetCoord(row, rowCount)), new Vector2(GetCoord(column + 1, columnCount), GetCoord(row + 1, rowCount)))
		{
		}

		private static float GetCoord(int value, int max)
		{
			return (float) value / max;
		}
	}
}
