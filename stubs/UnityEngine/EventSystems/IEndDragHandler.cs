// Stand-in for Unity's UnityEngine.EventSystems.IEndDragHandler (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the end drag UI event.</summary>
	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}
}
