// Stand-in for Unity's UnityEngine.EventSystems.IInitializePotentialDragHandler (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the initialize potential drag UI event.</summary>
	public interface IInitializePotentialDragHandler : IEventSystemHandler
	{
		void OnInitializePotentialDrag(PointerEventData eventData);
	}
}
