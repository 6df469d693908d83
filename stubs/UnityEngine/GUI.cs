// Part of the stand-in for the Unity engine: GUI.Button, clicked by the host by its label.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static readonly HashSet<string> s_Drawn = new HashSet<string>();
		internal static string s_Pending;

		public static bool Button(Rect position, string text)
		{
			s_Drawn.Add(text);
			if (s_Pending != text) return false;
			s_Pending = null;
			return true;
		}
	}
}
