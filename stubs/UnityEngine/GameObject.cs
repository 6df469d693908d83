// Part of the stand-in for the Unity engine: GameObject (components, activation, Find, SendMessage).
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_Components = new List<Component>();
		[NonSerialized] internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		string m_Tag = "Untagged";
		/// <summary>
		/// Any int is accepted here; Unity rejects a layer outside 0 to 31 with an error.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.s_Objects.Add(this);
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			foreach (Type t in components) AddComponent(t);
		}

		// A bare copy for Instantiate: no components yet, not active until the copy is whole.
		internal GameObject(string name, GameObject src)
		{
			this.name = name;
			m_Tag = src.m_Tag;
			layer = src.layer;
			m_ActiveSelf = src.m_ActiveSelf;
			Engine.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any tag string is stored here; Unity throws when setting a tag that is not defined in
		/// its tag list.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return !m_Destroyed && m_ActiveSelf && (m_Transform.m_Parent is null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_Transform;
			if (type == typeof(RectTransform))
			{
				if (!(m_Transform is RectTransform)) m_Transform.ReplaceWith(new RectTransform());
				return m_Transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (activeInHierarchy) c.Wake();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !m_ActiveSelf) return;
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
			foreach (Transform child in m_Transform.m_Children) child.m_GameObject.Collect(list, includeInactive);
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was == activeInHierarchy) return;
			if (value) Activate(); else Deactivate();
		}

		// This object has just become active in the hierarchy: Awake and OnEnable, parents before children.
		internal void Activate()
		{
			foreach (Component c in m_Components.ToArray())
			{
				if (!activeInHierarchy) return;
				c.Wake();
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf && activeInHierarchy) child.m_GameObject.Activate();
		}

		internal void Deactivate()
		{
			foreach (Component c in m_Components.ToArray()) c.Sleep(true);
			foreach (Transform child in m_Transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf) child.m_GameObject.Deactivate();
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			if (activeInHierarchy) Deactivate();
			foreach (Transform child in m_Transform.m_Children.ToArray()) child.m_GameObject.DestroyNow();
			foreach (Component c in m_Components.ToArray()) c.Dispose();
			m_Destroyed = true;
			if (!(m_Transform.m_Parent is null)) m_Transform.m_Parent.m_Children.Remove(m_Transform);
			Engine.s_Objects.Remove(this);
		}

		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			if (!Send(methodName, value, value != null)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Calls the message on every script of this object; true when one has it.
		internal bool Send(string message, object arg, bool withArg)
		{
			bool found = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour mb && !c.m_Destroyed) found |= mb.Call(message, arg, withArg);
			return found;
		}

		/// <summary>
		/// Matches the whole name only; Unity also takes a path with slashes, such as a parent and
		/// child name, which never matches here.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.s_Objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.s_Objects)
				if (go.m_Tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}
}
