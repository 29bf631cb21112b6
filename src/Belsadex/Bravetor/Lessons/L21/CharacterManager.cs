using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L21
{
    /// <summary>
    /// The animal in the kitchen: its animator and the listener on its mouth, both set by the
    /// listener when the animal is made.
    /// </summary>
    public class CharacterManager : MonoBehaviour
    {
        public KitchenController KitchenController;

        [HideInInspector]
        public CharacterListener CharacterListener;

        [HideInInspector]
        public Animator animator;

        /// <summary>
        /// The animal opens its mouth for the wanted food only, once until it leaves that state.
        /// </summary>
        public void OpenMouth()
        {
            GameObject held = KitchenController.Components.InteractionManager.ObjectTouched;
            if (held == null || animator == null)
                return;

            if (held.name == KitchenController.WantedFood.Objective && !animator.GetCurrentAnimatorStateInfo(0).IsTag("OpenMouth"))
            {
                animator.SetTrigger("OpenMouth");
            }
        }
    }
}
