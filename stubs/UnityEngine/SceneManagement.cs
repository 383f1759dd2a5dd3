// Stand-in for the Unity engine (not Unity's code): SceneManager and Scene. Loading is asynchronous on the
// EngineHost frame loop; a scene's contents come from EngineHost.SceneBuilders.
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public struct Scene
	{
		readonly string sceneName;

		internal Scene(string name)
		{
			sceneName = name;
		}

		public string name
		{
			get { return sceneName ?? string.Empty; }
		}
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return new Scene(EngineHost.activeScene);
		}

		// Progress climbs to 0.9 over three frames and stays there until allowSceneActivation is true;
		// then the scene becomes active (Single: the previous scenes' objects, except those kept with
		// DontDestroyOnLoad, are destroyed) and its builder runs.
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			return EngineHost.QueueSceneLoad(sceneName, mode == LoadSceneMode.Additive);
		}
	}
}
