// Part of the stand-in for the Unity engine: Time, driven by the engine's frames.
using UnityEngine.Hosting;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float deltaTime { get { return Engine.s_InFixed ? fixedDeltaTime : Engine.s_Frame == 0 ? 0 : Engine.FrameTime * timeScale; } }
		public static float unscaledDeltaTime { get { return Engine.s_Frame == 0 ? 0 : Engine.FrameTime; } }
		public static float time { get { return (float)Engine.s_Time; } }
		public static float unscaledTime { get { return (float)Engine.s_Unscaled; } }
		/// <summary>
		/// This is the same frame-driven value as unscaledTime, not the real clock that Unity
		/// reads, which also advances within a frame.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Engine.s_Unscaled; } }
		public static int frameCount { get { return Engine.s_Frame; } }
	}
}
