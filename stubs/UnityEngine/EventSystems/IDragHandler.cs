// Stand-in for Unity's UnityEngine.EventSystems.IDragHandler (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the drag UI event.</summary>
	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}
}
