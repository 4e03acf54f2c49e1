/*
 * Locates the main menu's scene canvas by name and passes it to the base hierarchy's canvas setup.
 */
using Utils;




namespace GameLogic
{
	public class MainMenuSceneHierarchy : SceneHierarchy
	{
		public readonly Canvas SceneCanvas;

		public MainMenuSceneHierarchy()
			:
			base()
		{
			this.SceneCanvas = Canvas.Find(TransformName.SceneCanvas);
			this.InitSceneCanvas(this.SceneCanvas);
		}
	}
}
