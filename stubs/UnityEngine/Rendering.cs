// Part of the stand-in for the Unity engine: textures, sprites, renderers, materials, fonts, animators,
// particle systems and gizmos, with no renderer behind them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// The format and mipChain arguments are ignored here, whereas Unity allocates the texture
		/// in that format with or without mipmaps.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		// Takes the size of a PNG; its pixels are not kept.
		public bool LoadImage(byte[] data)
		{
			var size = Png.Size(data);
			if (size == null) return false;
			(width, height) = size.Value;
			return true;
		}
		/// <summary>
		/// The PNG is always fully transparent at the current size, unlike Unity, which encodes the
		/// texture's actual pixels.
		/// </summary>
		public byte[] EncodeToPNG() => Png.Blank(width, height);
		/// <summary>
		/// Nothing is copied in this stub, whereas Unity reads the given rectangle of the active
		/// render target into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public Bounds bounds { get; private set; }

		// pivot is normalised (0..1 of the rect), as in Unity.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
			var center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0);
			return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, bounds = new Bounds(center, size) };
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		public Color color = Color.white;
		public Material(string name) { this.name = name; }
		public Material(Material source) : this(source.name)
		{
			color = source.color;
			foreach (var p in source.m_Floats) m_Floats[p.Key] = p.Value;
		}
		public void SetFloat(string name, float value) => m_Floats[name] = value;
		public float GetFloat(string name) => m_Floats.TryGetValue(name, out float v) ? v : 0;
		public bool HasProperty(string name) => m_Floats.ContainsKey(name);
	}

	public class Renderer : Component
	{
		[NonSerialized] Material m_Material;
		public bool enabled { get; set; } = true;
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		// Each renderer gets its own material on first use.
		public Material material { get => m_Material ??= new Material(name + " (Instance)"); set => m_Material = value; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		// The sprite's box scaled by the lossy scale; rotation is not applied.
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Vector3 s = transform.lossyScale, abs = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
				Bounds b = sprite.bounds;
				return new Bounds(transform.position + Vector3.Scale(b.center, s), Vector3.Scale(b.size, abs));
			}
		}
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }
		// Every character advances half the font size (14 when the size is 0).
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
		{
			// The result is true even for a character that was never requested, whereas Unity
			// returns false when the character is not in the font texture.
			info = new CharacterInfo { advance = Mathf.RoundToInt((size == 0 ? 14 : size) / 2f) };
			return true;
		}
	}

	public struct CharacterInfo
	{
		public int advance;
	}

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		readonly string m_FullPath;
		internal AnimatorStateInfo(string fullPath) { m_FullPath = fullPath; }
		public int fullPathHash => m_FullPath == null ? 0 : Animator.StringToHash(m_FullPath);
		public bool IsName(string name) => m_FullPath != null && (m_FullPath == name || m_FullPath == "Base Layer." + name);
	}

	// Keeps its parameters and the state last played; no clips run and no events fire.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		string m_State;
		public float speed { get; set; } = 1;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public void SetTrigger(string name) => m_Parameters[name] = true;
		public void ResetTrigger(string name) => m_Parameters[name] = false;
		public void SetBool(string name, bool value) => m_Parameters[name] = value;
		public bool GetBool(string name) => m_Parameters.TryGetValue(name, out object v) && v is bool b && b;
		public void SetInteger(string name, int value) => m_Parameters[name] = value;
		public void SetFloat(string name, float value) => m_Parameters[name] = value;
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
			=> m_State = stateName.Contains(".") ? stateName : "Base Layer." + stateName;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(m_State);

		// FNV-1a: stable from run to run.
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			return (int)h;
		}
	}

	// Editor drawing: nothing is drawn.
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}
}
