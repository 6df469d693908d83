// Part of the stand-in for the Unity engine: Transform (the parent and child hierarchy) and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale { get { return m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent is null ? local : m_Parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (!(m_Parent is null)) p = m_Parent.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public void Translate(Vector3 translation) { position += rotation * translation; }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_Parent)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = m_GameObject.activeInHierarchy;
			if (!(m_Parent is null)) m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (!(parent is null)) parent.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				m_LocalScale = parent is null ? scale : Divide(scale, parent.lossyScale);
			}
			bool now = m_GameObject.activeInHierarchy;
			if (was && !now) m_GameObject.Deactivate();
			else if (now && !was) m_GameObject.Activate();
		}

		public int childCount { get { return m_Children.Count; } }
		public int GetChildCount() { return m_Children.Count; }
		public Transform GetChild(int index) { return m_Children[index]; }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
		public void SetAsLastSibling() { if (!(m_Parent is null)) { m_Parent.m_Children.Remove(this); m_Parent.m_Children.Add(this); } }
		public void SetAsFirstSibling() { if (!(m_Parent is null)) { m_Parent.m_Children.Remove(this); m_Parent.m_Children.Insert(0, this); } }

		public Transform FindChild(string name) { return Find(name); }

		// Direct children by name; "a/b" walks down a path.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.m_Children.Find(c => c.m_GameObject.name == part);
				if (t is null) return null;
			}
			return t;
		}

		internal bool IsChildOf(Transform other)
		{
			for (Transform t = this; !(t is null); t = t.m_Parent)
				if (ReferenceEquals(t, other)) return true;
			return false;
		}

		// AddComponent<RectTransform> on an object with a plain Transform: the new one takes its place.
		internal void ReplaceWith(Transform t)
		{
			t.m_GameObject = m_GameObject;
			t.m_LocalPosition = m_LocalPosition;
			t.m_LocalRotation = m_LocalRotation;
			t.m_LocalScale = m_LocalScale;
			t.m_Parent = m_Parent;
			t.m_Children = m_Children;
			t.m_Awoken = m_Awoken;
			foreach (Transform c in m_Children) c.m_Parent = t;
			if (!(m_Parent is null)) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = t;
			m_GameObject.m_Components[m_GameObject.m_Components.IndexOf(this)] = t;
			m_GameObject.m_Transform = t;
			m_Children = new List<Transform>();
			m_Destroyed = true;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition
		{
			// This is simply the local position, with anchors and pivot ignored. In Unity it is
			// measured from the anchor reference point, so the two differ whenever the anchors are
			// not at the parent's pivot.
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		/// <summary>
		/// Only sizeDelta is used, whereas Unity adds the span of the anchors across the parent's
		/// rect, so stretched anchors give a different size there.
		/// </summary>
		public Rect rect { get { Vector2 s = sizeDelta; return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y); } }
	}
}
