// Stand-in for Unity's UnityEngine.EventSystems.IScrollHandler (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the scroll UI event.</summary>
	public interface IScrollHandler : IEventSystemHandler
	{
		void OnScroll(PointerEventData eventData);
	}
}
