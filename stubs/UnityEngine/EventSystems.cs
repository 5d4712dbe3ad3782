// Stands in for Unity's event system: EventSystem.current is the EventSystem most recently
// enabled of those still enabled; PointerEventData carries a screen position. There is no UI
// raycasting: RaycastAll finds nothing (it empties the list). Leaves out input modules,
// pointer events, drawing, physics and sound.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		static readonly List<EventSystem> active = new List<EventSystem>();

		/// <summary>The EventSystem most recently enabled of those still enabled, else null.</summary>
		public static EventSystem current
		{
			get
			{
				// Drops systems destroyed without being disabled.
				while (active.Count > 0 && active[active.Count - 1] == null)
					active.RemoveAt(active.Count - 1);
				return active.Count > 0 ? active[active.Count - 1] : null;
			}
		}

		void OnEnable()
		{
			active.Remove(this);
			active.Add(this);
		}

		void OnDisable()
		{
			active.Remove(this);
		}

		/// <summary>No UI raycasting in the stand-in: the list is emptied and nothing is hit.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
		}
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem)
		{
		}

		public Vector2 position { get; set; }
	}

	/// <summary>What a raycast hit; the stand-in's raycasts hit nothing.</summary>
	public struct RaycastResult
	{
	}
}
