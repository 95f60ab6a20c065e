// Stand-in for UnityEngine.SceneManagement. Scene files are not part of the project: the host
// registers, for each scene name, the code that builds its objects (SceneManager.Register).
// Loading runs that code; unloading destroys the scene's objects. Not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal int handle_;
		public string name { get { return SceneManager.Data(handle_)?.name; } }
		public bool isLoaded { get { return SceneManager.Data(handle_)?.loaded ?? false; } }
		public GameObject[] GetRootGameObjects()
		{
			int h = handle_;
			return Engine.LiveObjects().Where(g => g.transform.parent == null && g.scene_.handle_ == h).ToArray();
		}
		public static bool operator ==(Scene a, Scene b) { return a.handle_ == b.handle_; }
		public static bool operator !=(Scene a, Scene b) { return a.handle_ != b.handle_; }
		public override bool Equals(object o) { return o is Scene s && s == this; }
		public override int GetHashCode() { return handle_; }
	}

	public static class SceneManager
	{
		internal class SceneData { public int handle; public string name; public bool loaded; }
		static readonly Dictionary<string, Action> builders_ = new Dictionary<string, Action>();
		static readonly List<SceneData> scenes_ = new List<SceneData>();
		static readonly Stack<Scene> building_ = new Stack<Scene>();
		static int nextHandle_ = 1;
		static Scene active_;

		internal static Scene DontDestroyScene { get { return new Scene { handle_ = -1 }; } }
		internal static SceneData Data(int handle) { return scenes_.FirstOrDefault(s => s.handle == handle); }

		/// <summary>Stand-in only: the code that builds a scene's objects, run when it is loaded.</summary>
		public static void Register(string name, Action build) { builders_[name] = build; }

		internal static void Reset()
		{
			scenes_.Clear(); building_.Clear();
			scenes_.Add(new SceneData { handle = -1, name = "DontDestroyOnLoad", loaded = true });
			scenes_.Add(new SceneData { handle = 0, name = "Untitled", loaded = true });
			active_ = new Scene { handle_ = 0 };
		}
		static SceneManager() { Reset(); }

		internal static Scene SceneForNewObjects() { return building_.Count > 0 ? building_.Peek() : active_; }

		public static Scene GetActiveScene() { return active_; }
		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded) return false;
			active_ = scene;
			return true;
		}
		public static Scene GetSceneByName(string name)
		{
			SceneData d = scenes_.LastOrDefault(s => s.handle > 0 && s.loaded && s.name == name);
			return new Scene { handle_ = d == null ? -2 : d.handle };
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			if (!builders_.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			// Scenes are unloaded and built at once here, unlike Unity, where a LoadScene call
			// takes effect in the next frame.
			if (mode == LoadSceneMode.Single)
				foreach (SceneData d in scenes_.Where(s => s.handle >= 0 && s.loaded).ToList()) Unload(d);
			Build(sceneName, mode == LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (!builders_.ContainsKey(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			var op = new AsyncOperation();
			Engine.AddPump(() =>
			{
				op.progress_ = 0.9f;
				if (!op.allowSceneActivation) return false;
				LoadScene(sceneName, mode);
				op.Complete();
				return true;
			});
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			SceneData d = Data(scene.handle_);
			// Any loaded scene with a positive handle may be unloaded here, even the last one;
			// Unity refuses to unload the last loaded scene.
			if (d == null || !d.loaded || scene.handle_ <= 0) return null;
			var op = new AsyncOperation();
			Engine.AddPump(() =>
			{
				Unload(d);
				op.Complete();
				return true;
			});
			return op;
		}

		static void Build(string name, bool activate)
		{
			var data = new SceneData { handle = nextHandle_++, name = name, loaded = true };
			scenes_.Add(data);
			var scene = new Scene { handle_ = data.handle };
			if (activate) active_ = scene;
			building_.Push(scene);
			Engine.Hold();
			try { builders_[name](); }
			finally
			{
				building_.Pop();
				Engine.Release();
			}
		}

		static void Unload(SceneData d)
		{
			foreach (GameObject g in new Scene { handle_ = d.handle }.GetRootGameObjects()) Engine.DestroyNow(g);
			d.loaded = false;
			if (active_.handle_ == d.handle)
			{
				SceneData next = scenes_.FirstOrDefault(s => s.handle > 0 && s.loaded);
				active_ = new Scene { handle_ = next?.handle ?? 0 };
			}
		}
	}
}
