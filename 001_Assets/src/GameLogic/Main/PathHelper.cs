/*
 * Holds resource folder prefixes, each ending in a slash. It also has an extension that builds a
 * material name by joining "puzzleimage", the index's string form and "mat".
 */
namespace GameLogic
{
 public static class PathHelper
 {
  public const string HogGameplay = "HogGameplay/";
		public const string PuzzlePrefab = "Puzzle/";
  public const string Forge3dPrefab = "Forge3d/";
  public const string UeToolsPrefab = "UeTools/";
  public const string ParticleIngredientPackPrefab = "Particle Ingredient Pack/";
  public const string GuiPrefab = "Gui/";
  public const string Sound = "Sound/";
  public const string Font = "Font/";
  public const string Fakebundle = "FakeBundle/";
		public const string DialogCharacters = "DialogCharacters/";
  public const string Bundles = "bundles/";

		public static string GetMaterialName(this Index1<PuzzleImageSetInfo1> index1)
		{
			return "puzzleimage" + index1 + "mat";
		}
 }
}
