// Stand-in for Unity's UnityEngine.StateMachineBehaviour (engine not available here).
namespace UnityEngine
{
	/// <summary>A script attached to Animator states; the Animator calls it when the state is entered, updated and left.</summary>
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}
}
