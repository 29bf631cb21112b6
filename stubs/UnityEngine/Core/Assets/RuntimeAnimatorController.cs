// Stand-in for Unity's UnityEngine.RuntimeAnimatorController (engine not available here):
// a named controller asset; its states live in the Animator stand-in.
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}
}
