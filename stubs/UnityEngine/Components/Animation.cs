// Stand-in for Unity's legacy UnityEngine.Animation (engine not available here).
namespace UnityEngine
{
	/// <summary>Legacy animation component (the code only holds references to it).</summary>
	public class Animation : Behaviour
	{
	}
}
