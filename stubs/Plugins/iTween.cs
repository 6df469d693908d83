// Replaces iTween, the tweening library for Unity: the calls the game makes, rewritten to tween
// over frames with one iTween component per tween on the target.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeInOutQuad, easeOutQuart, easeOutExpo, easeInBack, easeOutBack, easeInOutBack }

	enum Kind { Move, MoveBy, Scale, Rotate, RotateBy, Fade }

	Kind m_Kind;
	Hashtable m_Args;
	EaseType m_Ease = EaseType.easeOutExpo;
	float m_Delay, m_Time = 1, m_Elapsed;
	bool m_Started, m_Stopped, m_Local;
	Vector3 m_From, m_To;
	readonly List<SpriteRenderer> m_Sprites = new List<SpriteRenderer>();
	readonly List<Graphic> m_Graphics = new List<Graphic>();
	readonly List<float> m_Alphas = new List<float>();

	/// <summary>
	/// An odd trailing argument is silently dropped here, whereas iTween logs an error and returns
	/// null when the count of arguments is odd.
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
			t.Dispose();
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args); }

	/// <summary>
	/// Keys such as onstart, looptype and ignoretimescale are never read in this stub, so each
	/// tween plays once and callbacks come only from onupdate and oncomplete, unlike iTween, which
	/// honours them.
	/// </summary>
	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.m_Kind = kind;
		t.m_Args = args;
		t.m_Delay = t.Float("delay", 0);
		t.m_Time = t.Float("time", 1);
		object ease = t.Arg("easetype");
		if (ease is EaseType)
			t.m_Ease = (EaseType)ease;
		else if (ease != null)
			Enum.TryParse(ease.ToString(), true, out t.m_Ease);
		t.m_Local = t.Arg("islocal") is bool b && b;
	}

	void Dispose()
	{
		m_Stopped = true;
		Destroy(this);
	}

	object Arg(string key)
	{
		foreach (DictionaryEntry e in m_Args)
			if (string.Equals(e.Key as string, key, StringComparison.OrdinalIgnoreCase))
				return e.Value;
		return null;
	}

	float Float(string key, float def)
	{
		object v = Arg(key);
		return v == null ? def : Convert.ToSingle(v);
	}

	// The named vector (a Vector3 or a Transform's matching value), else `from` with x, y, z
	// replaced by the keys given.
	Vector3 Target(string key, Vector3 from)
	{
		object v = Arg(key);
		if (v is Vector3 vec)
			return vec;
		if (v is Transform tr)
			return key == "scale" ? tr.localScale : m_Local ? tr.localPosition : tr.position;
		return new Vector3(Float("x", from.x), Float("y", from.y), Float("z", from.z));
	}

	void Begin()
	{
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.m_Started && !other.m_Stopped && Group(other.m_Kind) == Group(m_Kind))
				other.Dispose();
		m_Started = true;
		m_From = Get();
		switch (m_Kind) {
		case Kind.Move:
			m_To = Target("position", m_From);
			break;
		case Kind.MoveBy:
			m_To = m_From + Target("amount", Vector3.zero);
			break;
		case Kind.Scale:
			m_To = Target("scale", m_From);
			break;
		case Kind.Rotate:
			m_To = Target("rotation", m_From);
			m_To = new Vector3(m_From.x + Turn(m_From.x, m_To.x), m_From.y + Turn(m_From.y, m_To.y), m_From.z + Turn(m_From.z, m_To.z));
			break;
		case Kind.RotateBy:
			m_To = m_From + Target("amount", Vector3.zero) * 360;
			break;
		case Kind.Fade:
			m_To = new Vector3(1, 0, 0);
			m_Sprites.AddRange(GetComponentsInChildren<SpriteRenderer>());
			m_Graphics.AddRange(GetComponentsInChildren<Graphic>());
			foreach (SpriteRenderer s in m_Sprites)
				m_Alphas.Add(s.color.a);
			foreach (Graphic g in m_Graphics)
				m_Alphas.Add(g.color.a);
			break;
		}
		object speed = Arg("speed");
		if (speed != null && m_Kind != Kind.Fade)
			m_Time = (m_To - m_From).magnitude / Convert.ToSingle(speed);
	}

	static int Group(Kind k)
	{
		return k == Kind.MoveBy ? (int)Kind.Move : k == Kind.RotateBy ? (int)Kind.Rotate : (int)k;
	}

	static float Turn(float from, float to)
	{
		return ((to - from) % 360 + 540) % 360 - 180;
	}

	Vector3 Get()
	{
		switch (m_Kind) {
		case Kind.Move:
		case Kind.MoveBy:
			return m_Local ? transform.localPosition : transform.position;
		case Kind.Scale:
			return transform.localScale;
		case Kind.Rotate:
		case Kind.RotateBy:
			return (m_Local ? transform.localRotation : transform.rotation).eulerAngles;
		}
		return Vector3.zero;
	}

	void Apply(float f)
	{
		Vector3 v = m_From + (m_To - m_From) * f;
		switch (m_Kind) {
		case Kind.Move:
		case Kind.MoveBy:
			if (m_Local) transform.localPosition = v; else transform.position = v;
			break;
		case Kind.Scale:
			transform.localScale = v;
			break;
		case Kind.Rotate:
		case Kind.RotateBy:
			Quaternion q = Quaternion.identity;
			q.eulerAngles = v;
			if (m_Local) transform.localRotation = q; else transform.rotation = q;
			break;
		case Kind.Fade:
			// Only the alpha key sets the target alpha here; iTween's FadeTo also accepts it under
			// amount.
			float alpha = Float("alpha", 0);
			for (int i = 0; i < m_Sprites.Count; i++) {
				if (m_Sprites[i] == null) continue;
				Color c = m_Sprites[i].color;
				c.a = m_Alphas[i] + (alpha - m_Alphas[i]) * f;
				m_Sprites[i].color = c;
			}
			for (int i = 0; i < m_Graphics.Count; i++) {
				if (m_Graphics[i] == null) continue;
				Color c = m_Graphics[i].color;
				float from = m_Alphas[m_Sprites.Count + i];
				c.a = from + (alpha - from) * f;
				m_Graphics[i].color = c;
			}
			break;
		}
	}

	void Update()
	{
		if (m_Stopped || m_Args == null)
			return;
		m_Elapsed += Time.deltaTime;
		if (m_Elapsed < m_Delay)
			return;
		if (!m_Started)
			Begin();
		float t = m_Time <= 0 ? 1 : Mathf.Min((m_Elapsed - m_Delay) / m_Time, 1);
		Apply(t >= 1 ? 1 : Ease(m_Ease, t));
		Callback("onupdate");
		if (t < 1 || m_Stopped)
			return;
		Dispose();
		Callback("oncomplete");
	}

	void Callback(string name)
	{
		string method = Arg(name) as string;
		if (method == null)
			return;
		GameObject target = Arg(name + "target") as GameObject ?? gameObject;
		if (target == null)
			return;
		object param = Arg(name + "params");
		if (param == null)
			target.SendMessage(method);
		else
			target.SendMessage(method, param);
	}

	static float Ease(EaseType ease, float t)
	{
		const float s = 1.70158f, s2 = s * 1.525f;
		switch (ease) {
		case EaseType.linear:
			return t;
		case EaseType.easeOutQuad:
			return -t * (t - 2);
		case EaseType.easeInOutQuad:
			return t < 0.5f ? 2 * t * t : -2 * t * t + 4 * t - 1;
		case EaseType.easeOutQuart:
			t -= 1;
			return 1 - t * t * t * t;
		case EaseType.easeInBack:
			return t * t * ((s + 1) * t - s);
		case EaseType.easeOutBack:
			t -= 1;
			return t * t * ((s + 1) * t + s) + 1;
		case EaseType.easeInOutBack:
			t *= 2;
			if (t < 1)
				return 0.5f * t * t * ((s2 + 1) * t - s2);
			t -= 2;
			return 0.5f * (t * t * ((s2 + 1) * t + s2) + 2);
		default:
			return 1 - Mathf.Pow(2, -10 * t);
		}
	}
}
