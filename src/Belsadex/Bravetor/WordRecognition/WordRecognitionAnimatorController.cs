/*
 * Drives an animation that reacts to touches. Start fires SHOWS and, unless click happens within 5
 * seconds, asks the WordRecognitionLauncher to show the hand hint. Each click plays TOUCH, and
 * after the first completed touch the launcher's next button is enabled. The launcher is told to
 * end once totalTouch touches finish or totalTimeStandBy seconds pass without one.
 */
using UnityEngine;
using System.Collections;

namespace Belsadex.Bravetor.WordRecognition
{

    public class WordRecognitionAnimatorController : MonoBehaviour
    {

        bool inTouch;

        private Animator m_animator;
        public int totalTouch = 3;
        private int countTouch;
        public int totalTimeStandBy = 8;
        private float timeAcum;

        bool passedThroughTouch;
        public AssetBundle _bundle;

        void Start ()
        {
            m_animator = GetComponent<Animator>();
            m_animator.SetTrigger("SHOWS");
            StartCoroutine(showHand());
        }

        IEnumerator showHand() {
            yield return new WaitForSeconds(5);
            FindObjectOfType<WordRecognitionLauncher>().showHand(true);
        }
        void Update ()
        {
            // Nothing is tracked until the first click.
            if (countTouch == 0)
                return;

            if (!inTouch) {
                timeAcum += Time.deltaTime;
                if (timeAcum >= totalTimeStandBy) {
                    endAnimation("time acum");
                }
            }

            // A trigger only changes state on a later animator update, so a touch counts as
            // finished only after TOUCH has been entered and then left.
            if (inTouch) {
                if (m_animator.GetCurrentAnimatorStateInfo (0).IsName ("TOUCH")) {
                    passedThroughTouch = true;
                }
            }

            if (inTouch) {
                if (!m_animator.GetCurrentAnimatorStateInfo (0).IsName ("TOUCH") && passedThroughTouch) {
                    inTouch = false;
                    if (countTouch >= totalTouch) {
                        endAnimation("max touch");
                    }
                    if (countTouch == 1) {
                        FindObjectOfType<WordRecognitionLauncher> ().enableButtonNext ();
                    }
                }
            }
        }

        void click ()
        {
            StopAllCoroutines();
            FindObjectOfType<WordRecognitionLauncher>().showHand(false);
            // Clicks during a running touch are ignored, but they still cancel the pending hand
            // hint.
            if (!inTouch) {
                inTouch = true;
                m_animator.SetTrigger ("TOUCH");
                ++countTouch;
                timeAcum = 0;
                passedThroughTouch = false;
            }
        }

        public void endAnimation (string src)
        {
            FindObjectOfType<WordRecognitionLauncher>().showHand(false);
            FindObjectOfType<WordRecognitionLauncher>().endAnimation(); 
        }
    }
}
