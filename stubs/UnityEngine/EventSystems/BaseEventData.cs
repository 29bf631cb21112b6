// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Data of a UI event: the event system it belongs to and whether a handler used it.</summary>
	public class BaseEventData
	{
		readonly EventSystem m_EventSystem;
		bool m_Used;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}

		public bool used { get { return m_Used; } }
	}
}
