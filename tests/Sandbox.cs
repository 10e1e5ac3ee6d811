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

	/// <summary>Runs body in a fresh domain on the given data folder (a new one when null).</summary>
	public static void Run(Action body, string dataFolder = null)
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataFolder ?? NewDataFolder());
		var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory };
		var domain = AppDomain.CreateDomain("game-" + Guid.NewGuid().ToString("N"), null, setup);
		try { domain.DoCallBack(new CrossAppDomainDelegate(body)); }
		finally { AppDomain.Unload(domain); }
	}
}
