using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs a test body as a fresh start of the program: a new AppDomain (the game's statics
/// start anew, as in a new process) on a data folder of its own.</summary>
public static class Sandbox
{
	public static string NewDataFolder()
	{
		var dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Runs body in a fresh domain on the given data folder (a new one when null); what
	/// the body passes to Result comes back.</summary>
	public static object Run(Action body, string dataFolder = null, object input = null)
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataFolder ?? NewDataFolder());
		var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory };
		var domain = AppDomain.CreateDomain("game-" + Guid.NewGuid().ToString("N"), null, setup);
		try
		{
			domain.SetData("input", input);
			domain.SetData("body", body);
			domain.DoCallBack(Invoke);
			var error = (string)domain.GetData("error");
			if (error != null) throw new Exception(error);
			return domain.GetData("result");
		}
		finally { AppDomain.Unload(domain); }
	}

	static void Invoke()
	{
		try { ((Action)AppDomain.CurrentDomain.GetData("body"))(); }
		catch (Exception e) { AppDomain.CurrentDomain.SetData("error", e + "\nlogged errors:\n" + string.Join("\n", UnityEngine.Engine.Errors)); }
	}

	/// <summary>The open popup's component, or null while the popup is closed.</summary>
	public static T Popup<T>(PrefabName name) where T : UnityEngine.Component
	{
		var ui = UIController.GetUIObject(name);
		return ui != null && ui.activeInHierarchy ? ui.GetComponent<T>() : null;
	}

	public static object Input { get { return AppDomain.CurrentDomain.GetData("input"); } }
	public static void Result(object value) { AppDomain.CurrentDomain.SetData("result", value); }
}
