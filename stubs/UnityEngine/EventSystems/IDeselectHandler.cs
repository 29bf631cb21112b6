// Stand-in for Unity's UnityEngine.EventSystems.IDeselectHandler (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the deselect UI event.</summary>
	public interface IDeselectHandler : IEventSystemHandler
	{
		void OnDeselect(BaseEventData eventData);
	}
}
