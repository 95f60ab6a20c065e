// Stand-in for UnityEngine.EventSystems: UIBehaviour, the pointer event data and handler
// interfaces, EventTrigger, EventSystem and Physics2DRaycaster. Nothing is raycast: a tap names
// its object (EventSystem.Tap) and the event system's finger down and up on it is played out over
// two frames. Written from the callers; not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	/// <summary>Base of the UI components.</summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void OnDisable() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
		public GameObject pointerPress { get; set; }
		public InputButton button { get; set; }
		public bool eligibleForClick { get; set; }
		public bool dragging { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public enum EventTriggerType
	{
		PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected,
		Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel
	}

	/// <summary>Calls its entries' callbacks (persistent calls and listeners) for the pointer events it receives.</summary>
	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		[SerializeField] List<Entry> m_Delegates;

		public List<Entry> triggers
		{
			get { if (m_Delegates == null) m_Delegates = new List<Entry>(); return m_Delegates; }
			set { m_Delegates = value; }
		}

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry e in triggers.ToList())
				if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
		}

		public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
		public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
	}

	/// <summary>Marks the camera whose 2D colliders take taps (a world object needs an enabled Collider2D to be tapped).</summary>
	public class Physics2DRaycaster : UIBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		protected override void OnEnable()
		{
			base.OnEnable();
			current = this;
		}

		protected override void OnDisable()
		{
			if (current == this) current = null;
			base.OnDisable();
		}

		// ---- stand-in only ----------------------------------------------------------------
		/// <summary>
		/// A finger down and up on the object, as the event system does it. Frame 1: the mouse goes
		/// down at the object's position (screen = world), PointerEnter on it and its parents,
		/// PointerDown to the nearest handler up the chain; a frame runs. Frame 2: the mouse goes up,
		/// PointerUp to the pressed object, PointerClick to it if it is still the nearest click
		/// handler of the object, PointerExit; a frame runs. False (and nothing done) when no pointer
		/// can reach the object: inactive, under a disabled Canvas or a CanvasGroup that does not
		/// block raycasts, or, outside any Canvas, without an enabled Collider2D.
		/// </summary>
		public static bool Tap(GameObject target)
		{
			if (!Reachable(target)) return false;
			Vector3 world = target.transform.position;
			var screen = new Vector3(world.x, world.y, 0f);
			var data = new PointerEventData(current) { position = screen, eligibleForClick = true };

			Input.MouseDown(screen);
			for (Transform t = target.transform; t != null; t = t.parent) Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
			data.pointerPress = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data)) ?? Handler<IPointerClickHandler>(target);
			Engine.Step();

			Input.MouseUp(screen);
			GameObject pressed = data.pointerPress;
			if (pressed != null)
			{
				Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
				if (Reachable(target) && Handler<IPointerClickHandler>(target) == pressed && data.eligibleForClick)
					Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(data));
			}
			data.eligibleForClick = false;
			data.pointerPress = null;
			ExecuteHierarchy<IPointerExitHandler>(target, h => h.OnPointerExit(data));
			Engine.Step();
			return true;
		}

		static bool Reachable(GameObject target)
		{
			if (target == null || !target.activeInHierarchy) return false;
			bool inCanvas = false, groupsDone = false;
			for (Transform t = target.transform; t != null; t = t.parent)
			{
				Canvas canvas = t.GetComponent<Canvas>();
				if (canvas != null)
				{
					if (!canvas.enabled) return false;
					inCanvas = true;
				}
				if (groupsDone) continue;
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>().Where(g => g.enabled))
				{
					if (!g.blocksRaycasts) return false;
					if (g.ignoreParentGroups) groupsDone = true;
				}
			}
			return inCanvas || target.GetComponents<Collider2D>().Any(c => c.enabled);
		}

		static IEnumerable<T> Handlers<T>(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return Enumerable.Empty<T>();
			return go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();
		}

		static bool Execute<T>(GameObject go, Action<T> call)
		{
			bool any = false;
			foreach (T h in Handlers<T>(go))
			{
				any = true;
				try { call(h); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return any;
		}

		/// <summary>The nearest object from go up its parents with a T handler that can take the event.</summary>
		static GameObject Handler<T>(GameObject go)
		{
			for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
				if (Handlers<T>(t.gameObject).Any()) return t.gameObject;
			return null;
		}

		static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> call)
		{
			GameObject h = Handler<T>(go);
			if (h != null) Execute(h, call);
			return h;
		}
	}
}
