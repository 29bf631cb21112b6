/*
 * Drives the lesson character's animations. Init must run first: it takes the character object
 * from the LaundryController and caches its Animator, after which each animation method fires a
 * single trigger on it.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L22
{
    public class LaundryCharacterManager : MonoBehaviour
    {
        public LaundryController LaundryManager;

        public GameObject Animal;
        public Animator Animator;

        public int MarkerLeft = 4;

        public void Init()
        {
            Animal = LaundryManager.CharacterGO;
            Animator = Animal.GetComponent<Animator>();
        }

        public void NonoAnimation()
        {
            Animator.SetTrigger("Nono");
        }

        public void HappyAnimation()
        {
            Animator.SetTrigger("Happy");
        }

        public void FinishAnimation()
        {
            Animator.SetTrigger("Finish");
        }
    }
}
