using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L18
{
/// <summary>
/// The animals lesson. MF1AnimalTouch reports each tapped animal here, which reacts with its
/// "touch" animation.
/// </summary>
public class MF1Controller : MonoBehaviour
{
	public void AnimalClickNotification(GameObject animal)
	{
		Animator animator = animal.GetComponent<Animator>();
		if (animator)
			animator.SetTrigger("touch");
	}
}
}
