using System;
using System.Globalization;
using UnityEngine;

/// <summary>Plays Unity's part: opens TitleScene (or the scene named second on the command line),
/// runs the frame loop for the given seconds of game time (default 30) or until the game quits,
/// then quits as Unity would.</summary>
public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30f;
		Engine.SceneLoaded += name =>
		{
			Console.WriteLine("[start] scene " + name + " opened");
			if (name == "MainScene") Console.WriteLine("[start] tables loaded: " + MonoSingleton<AssetBundleManager>.Instance.assetBundleTableDict.Count);
			new GameObject("StartLog", typeof(StartLog));
		};
		Boot.Start(args.Length > 1 ? args[1] : "TitleScene");
		Engine.RunSeconds(seconds);
		Engine.Quit();
		Console.WriteLine("Stopped after " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + " s of game time" + (Engine.QuitRequested ? " (the game quit)" : ""));
		return Engine.Errors.Count == 0 ? 0 : 1;
	}
}

/// <summary>The start's own observer: prints the game's milestone events as they are handled.</summary>
public class StartLog : GameEventHandler
{
	void Awake()
	{
		RegisterGameEvent(GameEventType.StartGame);
		RegisterGameEvent(GameEventType.LobbyActive);
	}
	public override void HandleGameEvent(GameEvent ge) { Console.WriteLine("[start] " + ge.event_type + " handled"); }
}
