// Part of the stand-in for the Unity engine: the frame loop that the host, the tests and the stand-ins drive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine.Hosting
{
	public static class Engine
	{
		public static readonly float FrameTime = 1f / 60f;
		public static readonly List<string> Log = new List<string>();
		public static bool QuitRequested { get; private set; }
		public static Vector3 MousePosition { get; set; } = Centre;
		public static IEnumerable<GameObject> Objects { get { return s_Objects.ToArray(); } }

		internal sealed class Pending
		{
			public readonly MonoBehaviour Owner;
			public readonly string Name;
			public readonly double Due;
			public Pending(MonoBehaviour owner, string name, double due) { Owner = owner; Name = name; Due = due; }
		}

		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
		internal static readonly List<Pending> s_Invokes = new List<Pending>();
		internal static readonly List<Coroutine> s_Routines = new List<Coroutine>();
		internal static double s_Time, s_Unscaled;
		internal static int s_Frame;
		internal static bool s_InFixed, s_PointerOverUI;
		static double s_FixedTime;
		static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
		static readonly List<KeyValuePair<Action, int>> s_NextFrame = new List<KeyValuePair<Action, int>>();
		static readonly Queue<bool> s_Pointer = new Queue<bool>();
		static KeyCode s_PendingKey;
		static Button s_ClickButton;
		const double Epsilon = 1e-6;

		static Vector3 Centre { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0); } }

		public static void Reset(int seed = 0, string persistentDataPath = null)
		{
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_PendingStart.Clear();
			s_Invokes.Clear();
			s_Routines.Clear();
			s_Destroys.Clear();
			s_NextFrame.Clear();
			s_Pointer.Clear();
			Physics2D.s_Overlaps.Clear();
			s_Time = s_Unscaled = s_FixedTime = 0;
			s_Frame = 0;
			Time.timeScale = 1;
			Input.s_Held = Input.s_Down = Input.s_Up = false;
			Input.s_Key = s_PendingKey = KeyCode.None;
			s_PointerOverUI = false;
			s_ClickButton = null;
			GUI.s_Drawn.Clear();
			GUI.s_Pending = null;
			MousePosition = Centre;
			Log.Clear();
			QuitRequested = false;
			string path = persistentDataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
			if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".jumpinghero");
			Directory.CreateDirectory(path);
			Application.persistentDataPath = path;
			PlayerPrefs.Load();
			Random.InitState(seed);
		}

		public static void Step()
		{
			s_Frame++;
			s_Time += FrameTime * Time.timeScale;
			s_Unscaled += FrameTime;
			Input.s_Down = Input.s_Up = false;
			Input.s_Key = s_PendingKey;
			s_PendingKey = KeyCode.None;
			if (s_Pointer.Count > 0)
			{
				bool press = s_Pointer.Dequeue();
				Input.s_Held = Input.s_Down = press;
				Input.s_Up = !press;
			}
			while (s_PendingStart.Count > 0)
			{
				MonoBehaviour[] starting = s_PendingStart.ToArray();
				s_PendingStart.Clear();
				foreach (MonoBehaviour mb in starting)
				{
					if (mb.m_Started || !mb.m_Live || mb.m_Destroyed) continue;
					mb.m_Started = true;
					MethodInfo start = MonoBehaviour.Find(mb.GetType(), "Start", false);
					if (start != null && mb.Run(start, null) is System.Collections.IEnumerator routine) mb.Begin(routine, "Start");
				}
			}
			// The click is handled after this frame's Starts, so what it wakes starts on the next frame.
			// What it wakes again (already started) also first updates on the next frame, as in Unity.
			List<MonoBehaviour> updating = Started();
			if (s_ClickButton != null)
			{
				Button b = s_ClickButton;
				s_ClickButton = null;
				if (b.isActiveAndEnabled && b.interactable) Guard(b.onClick.Invoke);
			}
			double step = Time.fixedDeltaTime;
			while (s_FixedTime + step <= s_Time + Epsilon)
			{
				s_FixedTime += step;
				s_InFixed = true;
				Broadcast("FixedUpdate");
				s_InFixed = false;
				Physics2D.Simulate((float)step);
			}
			Broadcast("Update", updating);
			foreach (Pending p in s_Invokes.OrderBy(p => p.Due).ToArray())
			{
				if (p.Due > s_Time + Epsilon) continue;
				s_Invokes.Remove(p);
				if (p.Owner == null) continue;
				MethodInfo m = MonoBehaviour.Find(p.Owner.GetType(), p.Name, false);
				if (m == null || m.GetParameters().Length != 0) Debug.LogError("Trying to Invoke method: " + p.Owner.GetType().Name + "." + p.Name + " couldn't be called.");
				else p.Owner.Run(m, null);
			}
			foreach (Coroutine c in s_Routines.ToArray())
			{
				if (c.m_Done || c.m_Frame >= s_Frame || c.m_Wait is WaitForEndOfFrame || c.m_Wait is Coroutine) continue;
				if (c.m_Wait is WaitForSeconds && c.m_ResumeAt > s_Time + Epsilon) continue;
				c.Advance();
			}
			Broadcast("LateUpdate");
			GUI.s_Drawn.Clear();
			// OnGUI runs once per frame here, as a single pass; Unity calls it at least twice per
			// frame, for layout and repaint, and again for input events.
			Broadcast("OnGUI");
			GUI.s_Pending = null;
			foreach (Coroutine c in s_Routines.ToArray())
				if (!c.m_Done && c.m_Wait is WaitForEndOfFrame) c.Advance();
			s_Routines.RemoveAll(c => c.m_Done);
			for (int i = 0; i < s_Destroys.Count; i++)
			{
				KeyValuePair<Object, double> d = s_Destroys[i];
				if (d.Value > s_Time + Epsilon) continue;
				s_Destroys.RemoveAt(i--);
				d.Key.DestroyNow();
			}
			foreach (KeyValuePair<Action, int> a in s_NextFrame.ToArray())
			{
				if (a.Value >= s_Frame) continue;
				s_NextFrame.Remove(a);
				Guard(a.Key);
			}
		}

		static List<MonoBehaviour> Started()
		{
			var scripts = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects)
				foreach (Component c in go.m_Components)
					if (c is MonoBehaviour mb && mb.m_Started && mb.m_Live) scripts.Add(mb);
			return scripts;
		}

		static void Broadcast(string message, List<MonoBehaviour> scripts = null)
		{
			foreach (MonoBehaviour mb in scripts ?? Started())
				if (mb.m_Live && !mb.m_Destroyed) mb.Call(message, null, false);
		}

		// Sends a message with an argument to every script on active objects.
		static void SendAll(string message, object arg)
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (go.activeInHierarchy) go.Send(message, arg, arg != null);
		}

		static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { LogException(e); }
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step();
		}

		public static void Press() { s_Pointer.Enqueue(true); }
		public static void Release() { s_Pointer.Enqueue(false); }

		public static bool Click(string name)
		{
			Button button = null;
			foreach (GameObject go in s_Objects)
				if (go.name == name && go.activeInHierarchy && (button = go.GetComponent<Button>()) != null) break;
			if (button == null && !GUI.s_Drawn.Contains(name)) return false;
			s_PointerOverUI = true;
			Press();
			Step();
			Release();
			if (button != null) s_ClickButton = button; else GUI.s_Pending = name;
			Step();
			s_PointerOverUI = false;
			return true;
		}

		public static void Key(KeyCode key)
		{
			s_PendingKey = key;
			Step();
		}

		public static void Pause(bool paused) { SendAll("OnApplicationPause", paused); }

		public static void Quit()
		{
			SendAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		public static void RunNextFrame(Action action) { s_NextFrame.Add(new KeyValuePair<Action, int>(action, s_Frame)); }

		internal static void RequestQuit() { QuitRequested = true; }

		internal static void AddLog(string line)
		{
			Log.Add(line);
			Console.Error.WriteLine(line);
		}

		internal static void LogException(Exception e) { AddLog(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (obj is null || obj.m_Destroyed) return;
			s_Destroys.Add(new KeyValuePair<Object, double>(obj, t > 0 ? s_Time + t : double.MinValue));
		}
	}
}
