// Part of the stand-in for the Unity engine: UnityEngine.EventSystems (pointer-over-UI from the host's clicks).
using UnityEngine.Hosting;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }
		/// <summary>
		/// True only during Engine.Click, with no raycast or pointer id; Unity tests the UI under
		/// the pointer.
		/// </summary>
		public bool IsPointerOverGameObject() { return Engine.s_PointerOverUI; }
		public bool IsPointerOverGameObject(int pointerId) { return Engine.s_PointerOverUI; }
		protected override void OnEnable() { current = this; }
	}

	public abstract class BaseInputModule : UIBehaviour { }
	public class StandaloneInputModule : BaseInputModule { }
	public class TouchInputModule : BaseInputModule { }
}
