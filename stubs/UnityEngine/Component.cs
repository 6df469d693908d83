// Part of the stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages, Invoke, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Hosting;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		[NonSerialized] internal bool m_Awoken;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.m_Transform; } }
		public override string name { get { return m_GameObject is null ? base.name : m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null) { m_GameObject.SendMessage(methodName, value); }

		// The object became active in the hierarchy (or this was added to an active one).
		internal virtual void Wake() { m_Awoken = true; }
		internal virtual void Sleep(bool deactivating) { }

		// Destroy(component): a Transform stays, as in Unity.
		internal override void DestroyNow()
		{
			if (m_Destroyed || this is Transform) return;
			Sleep(true);
			Dispose();
			m_GameObject.m_Components.Remove(this);
		}

		internal void Dispose()
		{
			if (m_Awoken && this is MonoBehaviour mb) mb.Call("OnDestroy", null, false);
			m_Destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (!m_Awoken || m_Destroyed || !m_GameObject.activeInHierarchy) return;
				if (value) Wake(); else Sleep(false);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && !m_Destroyed && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Live;
		[NonSerialized] internal bool m_Started;

		static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();

		// Finds a message by name on the script's type and its bases, private included; prefers the arity asked for.
		internal static MethodInfo Find(Type type, string name, bool withArg)
		{
			if (s_Methods.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
			MethodInfo other = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.ContainsGenericParameters) continue;
					int n = m.GetParameters().Length;
					if (n == (withArg ? 1 : 0)) { found = m; break; }
					if (n <= 1 && other == null) other = m;
				}
				if (found != null) break;
			}
			found = found ?? other;
			s_Methods[(type, name, withArg)] = found;
			return found;
		}

		internal bool Call(string name, object arg, bool withArg)
		{
			MethodInfo m = Find(GetType(), name, withArg);
			if (m == null) return false;
			Run(m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			return true;
		}

		internal object Run(MethodInfo m, object[] args)
		{
			try { return m.Invoke(this, args); }
			catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
			catch (ArgumentException e) { Engine.LogException(e); }
			return null;
		}

		internal override void Wake()
		{
			if (m_Destroyed) return;
			if (!m_Awoken) { m_Awoken = true; Call("Awake", null, false); }
			if (m_Live || !m_Enabled || m_Destroyed || !m_GameObject.activeInHierarchy) return;
			m_Live = true;
			Call("OnEnable", null, false);
			if (!m_Started) Engine.s_PendingStart.Add(this);
		}

		internal override void Sleep(bool deactivating)
		{
			if (m_Live) { m_Live = false; Call("OnDisable", null, false); }
			if (deactivating) StopAllCoroutines();
		}

		public void Invoke(string methodName, float time) { Engine.s_Invokes.Add(new Engine.Pending(this, methodName, Engine.s_Time + time)); }
		public void CancelInvoke() { Engine.s_Invokes.RemoveAll(p => ReferenceEquals(p.Owner, this)); }
		public void CancelInvoke(string methodName) { Engine.s_Invokes.RemoveAll(p => ReferenceEquals(p.Owner, this) && p.Name == methodName); }
		public bool IsInvoking(string methodName) { return Engine.s_Invokes.Exists(p => ReferenceEquals(p.Owner, this) && p.Name == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

		/// <summary>
		/// Only a parameterless method starts here and no overload passes a value; Unity also has
		/// StartCoroutine(string, object) for a method taking one argument.
		/// </summary>
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Find(GetType(), methodName, false);
			if (m == null || m.GetParameters().Length != 0) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Begin(Run(m, null) as IEnumerator, methodName);
		}

		internal Coroutine Begin(IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + m_GameObject.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = this, m_Routine = routine, m_Name = name };
			Engine.s_Routines.Add(c);
			c.Advance();
			return c;
		}

		public void StopCoroutine(string methodName) { Stop(c => c.m_Name == methodName); }
		public void StopCoroutine(IEnumerator routine) { Stop(c => ReferenceEquals(c.m_Routine, routine)); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }
		public void StopAllCoroutines() { Stop(c => true); }

		void Stop(Predicate<Coroutine> match)
		{
			foreach (Coroutine c in Engine.s_Routines)
				if (ReferenceEquals(c.m_Owner, this) && match(c)) c.m_Done = true;
		}
	}
}
