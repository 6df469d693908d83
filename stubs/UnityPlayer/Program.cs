// The host: stands in for the Unity player. It loads a scene of the game, runs its frames and
// takes typed commands from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;

static class Program
{
	static int Main(string[] args)
	{
		int seed = 0;
		string scene = "Main";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
			else if (args[i] == "--scene") scene = args[i + 1];
			else { Console.Error.WriteLine("usage: UnityPlayer [--seed N] [--scene Main|Example]"); return 2; }
		}
		Engine.Reset(seed);
		// Unlike the Unity player, which opens the first scene in its build settings, this host
		// picks the scene from --scene: "Example" loads the example scene and any other value
		// loads the main one.
		if (scene == "Example") MainScene.LoadExample(); else MainScene.Load();
		Engine.Step();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "click": if (!Engine.Click(arg)) Console.WriteLine("no active button " + arg); break;
				case "press": Pointer(arg); Engine.Press(); Engine.Step(); break;
				case "release": Pointer(arg); Engine.Release(); Engine.Step(); break;
				case "hold": Engine.Press(); Engine.Run(Seconds(arg)); Engine.Release(); Engine.Step(); break;
				case "wait": Engine.Run(Seconds(arg)); break;
				case "key": Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
				case "pause": Engine.Pause(true); break;
				case "resume": Engine.Pause(false); break;
				case "screen": PrintScreen(); break;
				case "quit": Engine.Quit(); return 0;
				default: Console.WriteLine("unknown command " + parts[0]); break;
			}
		}
		Engine.Quit();
		return 0;
	}

	static float Seconds(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// "X Y", optional: the pointer's screen position from this press or release on.
	static void Pointer(string arg)
	{
		string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (xy.Length == 2) Engine.MousePosition = new Vector3(Seconds(xy[0]), Seconds(xy[1]), 0);
	}

	static string P(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", v.x, v.y);
	}

	static void PrintScreen()
	{
		GameObject[] active = Engine.Objects.Where(o => o.activeInHierarchy).ToArray();
		Console.WriteLine("panels: " + string.Join(" ", active.Where(o => o.GetComponents<MonoBehaviour>().Any(c =>
			c.GetType().Name.StartsWith("Panel") || c.GetType().Name.StartsWith("Layer"))).Select(o => o.name)));
		foreach (GameObject o in active)
		{
			Button button = o.GetComponent<Button>();
			if (button != null)
				Console.WriteLine("button " + o.name + (button.interactable ? "" : " (not interactable)"));
			Text text = o.GetComponent<Text>();
			if (text != null && text.color.a > 0.01f && !string.IsNullOrEmpty(text.text))
				Console.WriteLine("text " + o.name + ": " + text.text.Replace("\n", " "));
			Skin skin = o.GetComponent<Skin>();
			SpriteRenderer sr = o.GetComponent<SpriteRenderer>();
			Image image = o.GetComponent<Image>();
			if (skin != null)
				Console.WriteLine("weather " + o.name + ": " + (sr != null ? (sr.sprite != null ? sr.sprite.name : "-") : (image.overrideSprite != null ? image.overrideSprite.name : "-")));
		}
		if (RoleManager.Instance != null && RoleManager.Instance.Player != null && RoleManager.Instance.Player.activeInHierarchy)
			Console.WriteLine("player " + P(RoleManager.Instance.PlayerTransform.position));
		if (MapGenerator.Instance != null)
			foreach (GameObject ground in MapGenerator.Instance.GroundList)
				if (ground != null)
					Console.WriteLine("ground " + ground.name + " lands " + string.Join(" ", ground.GetComponent<Ground>().Lands.Select(land =>
					{
						Bounds b = land.GetComponent<SpriteRenderer>().bounds;
						return string.Format(CultureInfo.InvariantCulture, "[{0:0.00}..{1:0.00} top {2:0.00}]", b.min.x, b.max.x, b.max.y);
					})));
		foreach (GameObject o in active)
		{
			if (o.GetComponent<Coin>() != null) Console.WriteLine("coin " + P(o.transform.position));
			if (o.GetComponent<RedPoint>() != null) Console.WriteLine("marker " + P(o.transform.position));
		}
	}
}
