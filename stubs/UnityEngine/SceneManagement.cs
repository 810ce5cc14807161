// Stand-in for the Unity engine, written from the game's calls (not Unity's code): scenes. The host
// fills a scene when `sceneLoaded` is raised.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public enum LocalPhysicsMode { None, Physics2D, Physics3D }

	public struct CreateSceneParameters
	{
		public LocalPhysicsMode localPhysicsMode;

		public CreateSceneParameters(LocalPhysicsMode physicsMode) => localPhysicsMode = physicsMode;
	}

	internal sealed class SceneData
	{
		internal string name;
		internal bool localPhysics;
	}

	public struct Scene
	{
		internal readonly SceneData data;

		internal Scene(SceneData data) => this.data = data;

		public string name => data?.name;

		public PhysicsScene GetPhysicsScene() => new() { scene = data };
	}

	public static class SceneManager
	{
		private static readonly List<SceneData> loaded = new();
		internal static SceneData active;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() => new(active);

		// Every loaded scene's objects go; prefabs stay.
		public static void LoadScene(string sceneName)
		{
			foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null && g.ownScene != null).ToList())
				g.Remove();
			loaded.Clear();
			loaded.Add(active = new SceneData { name = sceneName });
			sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
		}

		public static Scene CreateScene(string sceneName, CreateSceneParameters parameters)
		{
			var data = new SceneData { name = sceneName, localPhysics = parameters.localPhysicsMode != LocalPhysicsMode.None };
			loaded.Add(data);
			return new Scene(data);
		}

		// The default scene makes the object a prefab.
		public static void MoveGameObjectToScene(GameObject go, Scene scene) => go.ownScene = scene.data;

		// The active objects of the loaded scenes, or of those under the main physics only.
		internal static IEnumerable<GameObject> Live(bool localPhysics = true) =>
			GameObject.all.Where(g => g.activeInHierarchy && g.scene.data is SceneData s && loaded.Contains(s) && (localPhysics || !s.localPhysics));
	}
}
