/*
 * Plays the UFO animation through a static entry point, one run at a time; ShowUFO ignores calls
 * until FinishMovement clears movingUFO.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L6
{
    public class AndroidUFO : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so ShowUFO only works once this object has woken.
        /// </summary>
        public static AndroidUFO instance;
        bool movingUFO;

        void Awake()
        {
            instance = this;
        }

        public static void ShowUFO()
        {
            if (instance.movingUFO) return;
            instance.movingUFO = true;
            instance.GetComponent<Animator>().SetTrigger("Animation");
        }

        void FinishMovement()
        {
            movingUFO = false;
        }
    }
}
