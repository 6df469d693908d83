// Part of the stand-in for the Unity engine: Application, PlayerPrefs (kept in a file), Resources
// (read from the Resources folder beside the program) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Spanish, ChineseSimplified, ChineseTraditional, Unknown }
	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }
		/// <summary>
		/// A fixed value in this stub: every run reports English, whereas Unity gives the device's
		/// language.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		/// <summary>
		/// Always Android here, unlike Unity, which reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		/// <summary>
		/// Only logs the address; Unity opens it in the device's browser.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("[Application] OpenURL(" + url + ")");
		public static void Quit() { Debug.Log("[Application] Quit()"); Engine.RequestQuit(); }
		// A blank PNG of the screen's size; a relative name lands in persistentDataPath.
		public static void CaptureScreenshot(string filename)
			=> File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Png.Blank(Screen.width, Screen.height));
	}

	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}
		static Store s_Store = new Store();
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		public static int GetInt(string key, int defaultValue = 0) => s_Store.Ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => s_Store.Floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => s_Store.Strings.TryGetValue(key, out string v) ? v : defaultValue;
		public static void SetInt(string key, int value) { DeleteKey(key); s_Store.Ints[key] = value; }
		public static void SetFloat(string key, float value) { DeleteKey(key); s_Store.Floats[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); s_Store.Strings[key] = value; }
		public static bool HasKey(string key) => s_Store.Ints.ContainsKey(key) || s_Store.Floats.ContainsKey(key) || s_Store.Strings.ContainsKey(key);
		public static void DeleteKey(string key) { s_Store.Ints.Remove(key); s_Store.Floats.Remove(key); s_Store.Strings.Remove(key); }
		public static void DeleteAll() => s_Store = new Store();
		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Store));
		// Replaces what is in memory with the saved file (empty when there is none).
		internal static void Load() => s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public string text => Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF');
		public byte[] bytes => m_Bytes;
	}

	public static class Resources
	{
		// path.txt is a TextAsset, path.wav an AudioClip, path.png a Texture2D or Sprite; null when absent.
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
				return new TextAsset(File.ReadAllBytes(file + ".txt")) { name = name };
			if (type.IsAssignableFrom(typeof(AudioClip)) && File.Exists(file + ".wav"))
				return new AudioClip { name = name, length = WavLength(File.ReadAllBytes(file + ".wav")) };
			if ((type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Sprite)) && File.Exists(file + ".png"))
			{
				var texture = new Texture2D(0, 0) { name = name };
				texture.LoadImage(File.ReadAllBytes(file + ".png"));
				if (type != typeof(Sprite)) return texture;
				Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				sprite.name = name;
				return sprite;
			}
			return null;
		}
		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		// Seconds of sound in a RIFF WAVE file: the data chunk's size over the format's bytes a second.
		static float WavLength(byte[] d)
		{
			int byteRate = 0;
			for (int p = 12; p + 8 <= d.Length;)
			{
				string id = Encoding.ASCII.GetString(d, p, 4);
				int size = BitConverter.ToInt32(d, p + 4);
				if (id == "fmt " && p + 20 <= d.Length) byteRate = BitConverter.ToInt32(d, p + 16);
				if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0;
				p += 8 + size + (size & 1);
			}
			return 0;
		}
	}
}
