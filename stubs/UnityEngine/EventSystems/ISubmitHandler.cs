// Stand-in for Unity's UnityEngine.EventSystems.ISubmitHandler (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Receives the submit UI event.</summary>
	public interface ISubmitHandler : IEventSystemHandler
	{
		void OnSubmit(BaseEventData eventData);
	}
}
