// Stand-in for Unity's UnityEngine.EventSystems.IPointerExitHandler (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the pointer exit UI event.</summary>
	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}
