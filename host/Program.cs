// The start: a console program that does the engine's part. It registers the scenes, loads
// Title, and runs frames on typed commands (README.md lists them).
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			bool debug = Array.IndexOf(args, "--debug") >= 0;
			int data = Array.IndexOf(args, "--data");
			string folder = data >= 0 && data + 1 < args.Length ? args[data + 1] : Path.Combine(Path.GetTempPath(), "game-data");
			Application.logMessageReceived += (text, stack, type) => Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
			var session = new Session(folder, debug);
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			{
				string output = session.Execute(line);
				if (!string.IsNullOrEmpty(output)) Console.WriteLine(output);
			}
			if (!Engine.QuitRequested) Engine.Quit();
			return 0;
		}
	}
}
