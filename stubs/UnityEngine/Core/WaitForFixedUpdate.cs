// Stand-in for Unity's UnityEngine.WaitForFixedUpdate (engine not available here).
// Resumes a coroutine after the next FixedUpdate step.
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
