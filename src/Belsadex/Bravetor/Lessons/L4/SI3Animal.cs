/*
 * Runs the animal's eating reactions through an Animator integer parameter "eat", so the state
 * below is whatever the Animator holds. takeCorrect opens the mouth, eat plays open, chew and idle
 * on a timer, and eatBadFood shows an error and then returns to idle or an open mouth. Timed
 * sequences stop any running one first.
 */
namespace Belsadex.Bravetor.Lessons.L4
{
    using System.Collections;
    using UnityEngine;

    public class SI3Animal : MonoBehaviour
    {
        public Transform mouth;
        private Animator _animator;
        /// <summary>
        /// Set while a fruit of the right type is being held, so the mouth can reopen after an
        /// error animation.
        /// </summary>
        private bool corectTaken;

        private enum EEatState
        {
            idle = 0,
            mouthOpen = 1,
            eating = 2,
            error = 3,
        }

        /// <summary>
        /// Reads and writes the Animator parameter directly, so Animator transitions follow every
        /// assignment.
        /// </summary>
        private EEatState _state
        {
            get { return (EEatState)_animator.GetInteger("eat"); }
            set { _animator.SetInteger("eat", (int)value); }
        }

        private void Awake()
        {
            this._animator = this.GetComponentInChildren<Animator>();
        }

        public void init()
        {
            _state = EEatState.idle;
            corectTaken = false;
        }

        public void show()
        {
            this._animator.SetTrigger("show");
        }
        
        public void takeCorrect()
        {
            // The mouth opens only from idle, so an eating or error animation is not cut off.
            if (_state == EEatState.idle)
            {
                _state = EEatState.mouthOpen;
            }
            corectTaken = true;
        }

        public void eat(float time)
        {
            StopAllCoroutines();
            SI3Controller.instance.eatsCorrectFood();
            StartCoroutine(eat2(time));
        }

        private IEnumerator eat2(float time)
        {
            corectTaken = false;
            _state = EEatState.mouthOpen;
            yield return new WaitForSeconds(time);
            _state = EEatState.eating;
            // Chewing lasts a fixed 2 s before returning to idle.
            yield return new WaitForSeconds(2);
            _state = EEatState.idle;
        }

        public void dropElement()
        {
            corectTaken = false;
            if (_state == EEatState.mouthOpen)
            {
                _state = EEatState.idle;
            }

        }

        public void takeIncorrect()
        {
            _state = EEatState.error;
        }

        public void eatBadFood()
        {
            SI3Controller.instance.eatsIncorrectFood();

            this.StopAllCoroutines();
            StartCoroutine(this.eatBadFood2());
        }

        public IEnumerator eatBadFood2()
        {
            _state = EEatState.error;

            yield return new WaitForSeconds(0.5f);

            // The remaining wait is the current clip's length minus the 0.5 s already waited, so
            // the error state ends with its animation.
            float animationLength = _animator.GetCurrentAnimatorStateInfo(0).length;
            yield return new WaitForSeconds(animationLength - 0.5f);

            // Returns to idle only if nothing changed the state meanwhile, and reopens the mouth
            // when a correct fruit is still held and fruits remain.
            if (_state == EEatState.error)
            {
                _state = EEatState.idle;
                if (corectTaken && SI3Controller.instance.numFruits > 0)
                {
                    _state = EEatState.mouthOpen;
                }
            }
        }

        public void finish()
        {
            // Rounds before 4 end with "happy"; later rounds set "burp".
            if (SI3Controller.instance.currentRound < 4)
            {
                _animator.SetTrigger("happy");
            }
            else
            {
                _animator.SetBool("burp", true);
            }
        }
    }
}
