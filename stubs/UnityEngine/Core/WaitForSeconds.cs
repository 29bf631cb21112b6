// Stand-in for Unity's UnityEngine.WaitForSeconds (engine not available here).
// Suspends a coroutine for the given seconds of scaled game time.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}
}
