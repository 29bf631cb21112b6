// Stand-in for Unity's UnityEngine.EventSystems.ISelectHandler (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the select UI event.</summary>
	public interface ISelectHandler : IEventSystemHandler
	{
		void OnSelect(BaseEventData eventData);
	}
}
