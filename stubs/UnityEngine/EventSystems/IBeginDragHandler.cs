// Stand-in for Unity's UnityEngine.EventSystems.IBeginDragHandler (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the begin drag UI event.</summary>
	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}
}
