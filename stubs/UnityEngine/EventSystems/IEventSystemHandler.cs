// Stand-in for Unity's UnityEngine.EventSystems.IEventSystemHandler (engine not available here).
namespace UnityEngine.EventSystems
{
	/// <summary>Base of every UI event handler interface.</summary>
	public interface IEventSystemHandler
	{
	}
}
