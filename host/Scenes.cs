// The scenes: Unity's scene files are not part of the project, so each scene name is registered
// with the code that builds its objects from the project's prefabs (Resources/*.prefab).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class Scenes
	{
		public static void Register()
		{
			// The project's script execution order: the game controller loads the save before the
			// others start, and the event scheduler starts last (it reads all of them).
			Engine.ExecutionOrder[typeof(GameController)] = -10;
			Engine.ExecutionOrder[typeof(EventScheduler)] = 10;
			SceneManager.Register("Title", () => Build(
				"StaticObjectsManager", "LoadingFader", "PlayableStateChecker", "TitleMainCanvas:MainCanvas",
				"TitleBgCanvasBack:TitleBgCanvas", "TitleBgCanvasFront:TitleBgCanvas", "MenuCanvas", "DialogCanvas"));
			SceneManager.Register("Main", () => Build("MainMainCanvas:MainCanvas", "MenuCanvas", "DialogCanvas", "PlayerBGCanvas"));
			SceneManager.Register("DebugMenu", () => Build("DebugMenu"));
		}

		/// <summary>Each entry is a prefab name, or "prefab:name" for an object named otherwise.</summary>
		static void Build(params string[] entries)
		{
			foreach (string entry in entries)
			{
				string[] parts = entry.Split(':');
				GameObject prefab = Resources.Load<GameObject>(parts[0]);
				if (prefab == null) { Debug.LogError("no prefab " + parts[0]); continue; }
				GameObject go = UnityEngine.Object.Instantiate(prefab);
				go.name = parts.Length > 1 ? parts[1] : parts[0];
			}
		}
	}
}
