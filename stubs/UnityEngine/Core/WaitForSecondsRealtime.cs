// Stand-in for Unity's UnityEngine.WaitForSecondsRealtime (engine not available here).
// Waits for the given seconds of unscaled time (not affected by Time.timeScale).
namespace UnityEngine
{
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float m_WaitUntil;

		public WaitForSecondsRealtime(float time)
		{
			m_WaitUntil = Time.realtimeSinceStartup + time;
		}

		public override bool keepWaiting
		{
			get { return Time.realtimeSinceStartup < m_WaitUntil - 0.00001f; }
		}
	}
}
