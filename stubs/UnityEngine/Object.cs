// Part of the stand-in for the Unity engine: UnityEngine.Object (Unity's null, Instantiate, Destroy, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Hosting;

#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool m_Destroyed;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool Dead(Object o) { return o is null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public override bool Equals(object other) { return other is null ? m_Destroyed : ReferenceEquals(this, other); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }

		// Called at the end of the frame (or at once by Engine.Reset); GameObject and Component do the real work.
		internal virtual void DestroyNow() { m_Destroyed = true; }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.s_Objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject;
			if (src is null && original is Component) src = ((Component)original).gameObject;
			// A null original reaches MemberwiseClone below and throws NullReferenceException;
			// Unity throws an ArgumentException saying the object to instantiate is null.
			if (src is null)
			{
				// A shallow copy: lists and other referenced data stay shared with the original,
				// whereas Unity copies an asset's serialized fields into new ones.
				Object asset = (Object)original.MemberwiseClone();
				asset.m_Name = original.name + "(Clone)";
				return asset;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
			root.name = src.name + "(Clone)";
			root.m_Transform.m_LocalPosition = position;
			root.m_Transform.m_LocalRotation = rotation;
			if (root.m_ActiveSelf) root.Activate();
			return original is Component ? (Object)map[original] : root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name, src);
			map[src] = dst;
			foreach (Component c in src.m_Components)
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = dst;
				dst.m_Components.Add(n);
				if (n is Transform) dst.m_Transform = (Transform)n;
				map[c] = n;
			}
			dst.m_Transform.m_Parent = parent;
			if (!(parent is null)) parent.m_Children.Add(dst.m_Transform);
			foreach (Transform child in src.m_Transform.m_Children) CloneTree(child.m_GameObject, dst.m_Transform, map);
			return dst;
		}

		static readonly Assembly s_Engine = typeof(Object).Assembly;

		// Engine types copy every field but their runtime links; scripts copy what Unity serializes.
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == s_Engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized) continue;
					if (engine)
					{
						// Event fields of engine components are skipped, so a clone keeps what its
						// constructor set; Unity copies the listeners serialized on such events,
						// like a Button's onClick set in the editor.
						if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType.Namespace == "UnityEngine.Events") continue;
					}
					else if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || !Serialized(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
			}
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.Assembly == s_Engine) return t.IsValueType;
			return UserData(t);
		}

		static bool UserData(Type t)
		{
			return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object) return map.TryGetValue(v, out object c) ? c : v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || depth > 8) return v;
			if (v is Array a)
			{
				if (a.Rank != 1) return a.Clone();
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (v is IList list && t.IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in list) n.Add(CopyValue(e, map, depth + 1));
				return n;
			}
			if (v is IDictionary dict)
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) n[CopyValue(e.Key, map, depth + 1)] = CopyValue(e.Value, map, depth + 1);
				return n;
			}
			if (t.Assembly == s_Engine || !UserData(t)) return v;
			object copy = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null
				? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
			CopyFields(v, copy, t, map, depth + 1);
			return copy;
		}
	}
}
