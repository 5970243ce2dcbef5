// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager (scenes are the ones the host registered).
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Inside a frame (or a host pointer event) the load happens at the end of the frame.
		public static void LoadScene(string sceneName)
		{
			Engine.LoadScene(sceneName);
		}
	}
}
