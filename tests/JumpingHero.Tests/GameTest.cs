using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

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

	// As the host's `hold S`: press, S seconds of frames, release; then `after` seconds more.
	protected static void Hold(float seconds, float after = 0)
	{
		Engine.Press();
		Engine.Run(seconds);
		Engine.Release();
		Engine.Step();
		Engine.Run(after);
	}

	// From home: a round in which `land` jumps land (seed 1: a hold of 0.85 s reaches the next
	// ground) and a hold of 1.4 s then overshoots and falls, to the game-over panel.
	protected static void PlayToFall(int land)
	{
		Assert.True(Engine.Click("BtnStart"));
		Engine.Run(1);
		for (int i = 0; i < land; i++)
			Hold(0.85f, 3);
		Hold(1.4f, 4);
	}

	// A press at fromX and a release at toX, mid-height; the pointer then goes back where it was.
	protected static void Swipe(float fromX, float toX, float after)
	{
		Vector3 was = Engine.MousePosition;
		Engine.MousePosition = new Vector3(fromX, 960, 0);
		Engine.Press();
		Engine.Run(0.2f);
		Engine.MousePosition = new Vector3(toX, 960, 0);
		Engine.Release();
		Engine.Run(after);
		Engine.MousePosition = was;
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
