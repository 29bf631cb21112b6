/*
 * Plays a star's show animation after the star's own delay of startTime seconds, using the
 * SpriteRenderer and Animator on the same object.
 */
using UnityEngine;
using System.Collections;

namespace Belsadex.Bravetor.Lessons 
{
    public class StarEffect : MonoBehaviour {

        public float startTime;

        private SpriteRenderer sr;
        private Animator _animator;

        void Awake ()
        {
            sr = GetComponent<SpriteRenderer> ();
            _animator = GetComponent<Animator> ();
        }
    
        /// <summary>
        /// A coroutine: callers must start it, as StarEffectController.makeStars does for each
        /// child star.
        /// </summary>
        public IEnumerator startAnimation()
        {
            yield return new WaitForSeconds (startTime);
            _animator.SetTrigger ("show");
        }

        void destroy ()
        {
            sr.enabled = true;
        }
    }
}
