using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;

// Loads MainScene afresh, on its own empty persistentDataPath, through the engine calls the host uses.
public abstract class GameTest : IDisposable
{
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "jumpinghero-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Load();
	}

	protected void Load(int seed = 1)
	{
		// The promotion's requests go to this machine only: a closed port unless a test starts the stand-in server.
		if (Environment.GetEnvironmentVariable("http_proxy") == null) Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
		Engine.Reset(seed, DataPath);
		MainScene.Load();
		Engine.Step();
	}

	protected static GameObject Active(string name)
	{
		return GameObject.Find(name);
	}

	protected static string[] Errors()
	{
		return Engine.Log.Where(l => l.StartsWith("Error") || l.Contains("Exception")).ToArray();
	}

	public void Dispose()
	{
		Engine.Reset(0, DataPath);
		Directory.Delete(DataPath, true);
	}
}
