// Stand-in for Unity's UnityEngine.AnimationClip (engine not available here): a named clip asset.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}
}
