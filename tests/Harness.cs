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

	/// <summary>Runs frames until the screen shows the text; a web request takes real time.</summary>
	public void WaitFor(string text) { WaitFor(() => Shows(text), text + " is not shown"); }

	public void WaitFor(Func<bool> condition, string failure)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (!condition() && clock.Elapsed.TotalSeconds < 30)
		{
			Wait(0.1f);
			System.Threading.Thread.Sleep(10);
		}
		Assert.True(condition(), failure + ":\n" + Screen());
	}
	public IEnumerable<string> Errors { get { return Log.Where(l => l.StartsWith("Error") || l.StartsWith("Exception")); } }

	public const string Dialog = "DialogCanvas/ScreenDialog/AreaObject/AreaDialog/MessageDialog(Clone)/AreaVertical/";
	public const string Menu = "MenuCanvas/ScreenMenu/AreaObject/";
	public const string Agree = Menu + "AreaButton/AreaHorizontal/BtnCommon_1_0-5[1]";
	public const string Chara = Menu + "AreaMid/AreaCharaSelectVertical_0-2/AreaSwipe/ScrollView/Viewport/Content/CharaPage(Clone)/AreaGrid/CharaButton(Clone)";

	/// <summary>First launch: the user policy shows by itself; tick it and agree.</summary>
	public void AgreePolicy()
	{
		Wait(3);
		Tap(Menu + "AreaMid/AreaScrollVertical_0-5/AreaBottom/AreaHorizontal");
		Wait(1);
		Tap(Agree);
		Wait(2);
	}

	/// <summary>From the first launch to the main screen with a new baby (a boy or a girl).</summary>
	public void NewGame(bool girl = false)
	{
		AgreePolicy();
		Tap("MainCanvas/ScreenMain/TouchScreen");
		Wait(2);
		Tap(Chara + "[" + (girl ? 1 : 0) + "]");
		Wait(1);
		Tap(Dialog + "AreaButton/AreaHorizontal/BtnCommon_1");
		Wait(5);
	}

	/// <summary>Pins the time of day with the scripts' own override: the debug build's action panel.</summary>
	public void PinDay(EventScheduler.DaysState day)
	{
		if (Host.Session.Find("DebugMenu/ActionPanel") == null) Session.Key("F2");
		Tap("DebugMenu/ActionPanel/OverWriteDayState_" + day);
	}

	/// <summary>Quits and starts again on the same data folder, as a second run of the program;
	/// what is given runs in between (a test's change to the saved data).</summary>
	public void Restart(Action whileStopped = null)
	{
		UnityEngine.Engine.Quit();
		whileStopped?.Invoke();
		Session = new Session(Folder, Debug.isDebugBuild);
	}

	public void Dispose()
	{
		Application.logMessageReceived -= onLog_;
		try { Directory.Delete(Folder, true); } catch (IOException) { }
	}
}
