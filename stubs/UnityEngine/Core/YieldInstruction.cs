// Stand-in for Unity's UnityEngine.YieldInstruction (engine not available here).
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
