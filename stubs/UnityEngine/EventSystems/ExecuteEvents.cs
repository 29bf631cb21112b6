// Stand-in for Unity's UnityEngine.EventSystems.ExecuteEvents (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Sends a UI event to the handler components of an object (or the first object up the
	/// hierarchy that has one). Tests use it to click, press and drag UI elements.
	/// </summary>
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
		public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);
		public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, d) => h.OnDeselect(d);

		static void Handlers<T>(GameObject go, List<T> results) where T : IEventSystemHandler
		{
			results.Clear();
			if (go == null || !go.activeInHierarchy) return;
			foreach (Component c in go.GetComponents<Component>())
			{
				if (!(c is T)) continue;
				Behaviour b = c as Behaviour;
				if (b != null && !b.isActiveAndEnabled) continue;
				results.Add((T)(object)c);
			}
		}

		/// <summary>Calls the handler on every enabled component of target that implements T; true when there was one.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = new List<T>();
			Handlers(target, handlers);
			foreach (T h in handlers) functor(h, eventData);
			return handlers.Count > 0;
		}
	}
}
