// Stand-in for Unity's UnityEngine.EventSystems.IPointerUpHandler (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the pointer up UI event.</summary>
	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}
