// Stand-in for Unity's UnityEngine.EventSystems.IPointerEnterHandler (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the pointer enter UI event.</summary>
	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}
}
