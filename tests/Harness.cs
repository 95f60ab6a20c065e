// A run of the game for a test: a fresh data folder, the host's session (scenes as the program
// composes them), the log it wrote, and the few steps the tests share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
	public readonly string Folder;
	public readonly List<string> Log = new List<string>();
	public Session Session { get; private set; }
	readonly Application.LogCallback onLog_;

	/// <summary>Starts the game; what the test writes first (a cache file, a save) goes in before.</summary>
	public Game(bool debug = false, bool playable = true, string folder = null)
	{
		Folder = folder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		if (playable) WriteCache(DateTime.Now.AddDays(-1), true);
		onLog_ = (text, stack, type) => Log.Add(type == LogType.Log ? text : type + ": " + text);
		Application.logMessageReceived += onLog_;
		Session = new Session(Folder, debug);
	}

	/// <summary>The start-up check's cache file (AppliPlayableStateChecker): a time and a flag.</summary>
	public void WriteCache(DateTime time, bool flag)
	{
		Directory.CreateDirectory(Path.Combine(Folder, "cache"));
		using (var writer = new BinaryWriter(File.Create(Path.Combine(Folder, "cache") + "\\playable_data.bin")))
		{
			writer.Write(time.ToBinary());
			writer.Write(flag);
		}
	}

	public void Wait(float seconds) { Session.Wait(seconds); }
	public string Screen() { return Session.Screen(); }
	public void Tap(string path) { Assert.True(Session.Tap(path), "cannot tap " + path + "\n" + Screen()); }
	public bool Shows(string text) { return Screen().Contains(text); }
	public IEnumerable<string> Errors { get { return Log.Where(l => l.StartsWith("Error") || l.StartsWith("Exception")); } }

	/// <summary>Quits and starts again on the same data folder, as a second run of the program.</summary>
	public void Restart()
	{
		UnityEngine.Engine.Quit();
		Session = new Session(Folder, Debug.isDebugBuild);
	}

	public void Dispose()
	{
		Application.logMessageReceived -= onLog_;
		try { Directory.Delete(Folder, true); } catch (IOException) { }
	}
}
