// Part of the stand-in for the Unity engine: Input, fed by the host through the engine each frame.
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static bool s_Held, s_Down, s_Up;
		internal static KeyCode s_Key;

		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
		public static Vector3 mousePosition { get { return Engine.MousePosition; } }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == s_Key; }
		/// <summary>
		/// True only on the frame of the press here; Unity's GetKey stays true while the key is
		/// held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
	}
}
