// Stand-in for Unity's UnityEngine.EventSystems.IPointerDownHandler (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the pointer down UI event.</summary>
	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}
}
