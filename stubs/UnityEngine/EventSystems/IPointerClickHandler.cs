// Stand-in for Unity's UnityEngine.EventSystems.IPointerClickHandler (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the pointer click UI event.</summary>
	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}
}
