// Stand-in for Unity's UnityEngine.TouchPhase (engine not available here).
namespace UnityEngine
{
	/// <summary>Stage of a finger touch during a frame.</summary>
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}
}
