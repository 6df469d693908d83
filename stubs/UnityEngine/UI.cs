// Part of the stand-in for the Unity engine: UnityEngine.UI graphics and buttons, UnityEngine.Events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => m_Calls.Add(call);
		public void RemoveListener(UnityAction call) => m_Calls.Remove(call);
		public void RemoveAllListeners() => m_Calls.Clear();
		public void Invoke() { foreach (UnityAction call in m_Calls.ToArray()) call(); }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;
		bool m_Fading;
		float m_FadeFrom, m_FadeTo, m_FadeStart, m_FadeDuration;

		// A running CrossFadeAlpha is worked out from the game time whenever the colour is read.
		public Color color
		{
			get
			{
				if (m_Fading)
				{
					float t = (Time.time - m_FadeStart) / m_FadeDuration;
					m_Color.a = Mathf.Lerp(m_FadeFrom, m_FadeTo, t);
					m_Fading = t < 1;
				}
				return m_Color;
			}
			set { m_Fading = false; m_Color = value; }
		}

		// Like Unity's RequireComponent: a plain Transform becomes a RectTransform.
		public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			Color c = color;
			m_FadeFrom = c.a;
			m_FadeTo = alpha;
			m_FadeStart = Time.time;
			m_FadeDuration = duration;
			m_Fading = duration > 0;
			if (!m_Fading) m_Color.a = alpha;
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		Sprite m_OverrideSprite;
		public Sprite sprite { get; set; }
		public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : sprite; set => m_OverrideSprite = value; }
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		// Runtime listeners are not copied by Instantiate, as in Unity.
		[NonSerialized] readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick => m_OnClick;
	}
}
