// Stand-in for Unity's UnityEngine.RigidbodySleepMode2D (engine not available here).
namespace UnityEngine
{
	/// <summary>When a 2D body may sleep.</summary>
	public enum RigidbodySleepMode2D
	{
		NeverSleep = 0,
		StartAwake = 1,
		StartAsleep = 2
	}
}
