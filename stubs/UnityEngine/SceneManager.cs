// Stand-in for UnityEngine.SceneManagement: scenes are empty; loading one is carried out at the end of the frame.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = EngineHost.activeScene };

		public static void LoadScene(string sceneName, LoadSceneMode mode) => EngineHost.sceneQueue.Add((sceneName, mode));
	}
}
