// One run of the game on the engine stand-in: the scenes registered, Title loaded, and the
// commands that a player (or a test) gives: tap, key, wait, screen, pause, resume, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
	public class Session
	{
		public Session(string dataFolder, bool debug)
		{
			Engine.Reset();
			Application.DataFolder = dataFolder;
			Debug.isDebugBuild = debug;
			Engine.FrameRate = Define.GetFrameRate();
			Scenes.Register();
			SceneManager.LoadScene(Define.GetSceneName(Define.SceneId.SCENE_TITLE));
			Engine.Step();
		}

		public string Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return null;
			string arg = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				case "tap": return Tap(arg) ? null : "cannot tap " + arg;
				case "key": Key(arg); return null;
				case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return null;
				case "screen": return Screen();
				case "pause": Engine.Pause(true); Engine.Step(); return null;
				case "resume": Engine.Pause(false); Engine.Step(); return null;
				case "quit": Engine.Quit(); return null;
				default: return "unknown command " + words[0];
			}
		}

		/// <summary>Taps the active object at the path (its root's name first), as a finger would.</summary>
		public bool Tap(string path)
		{
			GameObject target = Find(path);
			return target != null && EventSystem.Tap(target);
		}

		/// <summary>The active object at the path; "Name[1]" is the second child of that name.</summary>
		public static GameObject Find(string path)
		{
			IEnumerable<Transform> level = Engine.LoadedRoots().Select(g => g.transform);
			Transform found = null;
			foreach (string part in path.Split('/'))
			{
				string name = part;
				int index = 0, open = part.LastIndexOf('[');
				if (open > 0 && part.EndsWith("]"))
				{
					name = part.Substring(0, open);
					index = int.Parse(part.Substring(open + 1, part.Length - open - 2));
				}
				found = level.Where(t => t.name == name && t.gameObject.activeSelf).Skip(index).FirstOrDefault();
				if (found == null) return null;
				level = found.Cast<Transform>();
			}
			return found.gameObject.activeInHierarchy ? found.gameObject : null;
		}

		/// <summary>Presses a key for one frame; "A+B" holds A while B is pressed.</summary>
		public void Key(string keys)
		{
			KeyCode[] codes = keys.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray();
			foreach (KeyCode held in codes.Take(codes.Length - 1)) Input.HoldKey(held);
			Input.PressKey(codes.Last());
			Engine.Step();
			foreach (KeyCode code in codes) Input.ReleaseKey(code);
			Engine.Step();
		}

		public void Wait(float seconds) { Engine.Run(seconds); }

		/// <summary>The active objects that show something: texts, images, buttons, toggles, sprites
		/// (with their colour where it is not white); what a CanvasGroup's alpha 0 hides is left out.</summary>
		public string Screen()
		{
			var text = new StringBuilder();
			foreach (GameObject root in Engine.LoadedRoots())
				Print(root.transform, root.name, text);
			foreach (string label in GUILayout.Labels) text.AppendLine("GUI: " + label);
			return text.ToString();
		}

		static void Print(Transform t, string path, StringBuilder text)
		{
			if (!t.gameObject.activeSelf || t.GetComponent<Canvas>() is Canvas canvas && !canvas.enabled
				|| t.GetComponent<CanvasGroup>() is CanvasGroup group && group.enabled && group.alpha <= 0f) return;
			var parts = new List<string>();
			foreach (Component c in t.GetComponents<Component>())
			{
				if (c is Text label) parts.Add("\"" + label.text?.Replace("\n", "\\n") + "\"");
				else if (c is Image image && image.enabled) parts.Add("image " + (image.sprite != null ? image.sprite.name : "none") + Tint(image.color));
				else if (c is Button button) parts.Add(button.interactable ? "button" : "button (off)");
				else if (c is Toggle toggle) parts.Add(toggle.isOn ? "toggle on" : "toggle off");
				else if (c is SpriteRenderer sprite && sprite.enabled) parts.Add(Look(sprite) + Tint(sprite.color));
				else if (c is Animator animator && animator.isActiveAndEnabled) parts.Add("state " + animator.CurrentStateName);
			}
			if (parts.Count > 0) text.AppendLine(path + ": " + string.Join(", ", parts));
			foreach (Transform child in t) Print(child, path + "/" + child.name, text);
		}

		/// <summary>The texture that the renderer's property block draws, else its sprite.</summary>
		static string Look(SpriteRenderer renderer)
		{
			var block = new MaterialPropertyBlock();
			renderer.GetPropertyBlock(block);
			Texture texture = block.GetTexture("_MainTex");
			if (texture != null) return "texture " + texture.name;
			return "sprite " + (renderer.sprite != null ? renderer.sprite.name : "none");
		}

		static string Tint(Color color) { return color == Color.white ? "" : " " + color; }
	}
}
