/*
 * Lets an animal be dragged onto a free chair once SitPhase has been called. Before that phase, a
 * press only passes the animal to the controller's animalQuiet. During the phase, a press grabs it
 * and Update makes it follow the pointer; releasing tweens it back to its start point. If it rests
 * in a trigger named "chairN" whose index is not yet used, it is parented to that chair and the
 * index is passed to AnimalSit. After that, presses only fire the "touch" trigger.
 */
using UnityEngine;
using DG.Tweening;

namespace Belsadex.Bravetor.Lessons.L19
{
    public class AnimalTouch : MonoBehaviour
    {
        private MF2Controller _controller;
        private bool _sitPhase;
        private bool _grabbed;
        private bool _ended;
        /// <summary>
        /// Captured in Awake; it is both the target of the return tween on release and the depth
        /// reference while dragging.
        /// </summary>
        private Vector3 _initialPos;


        /// <summary>
        /// Local offset applied after the animal is parented to a chair, so it is relative to the
        /// chair, not the world.
        /// </summary>
        public Vector3 satPosition;

        #region Unity Lifecycle

        void Awake()
        {
            _controller = FindObjectOfType<MF2Controller>();
            _sitPhase = false;
            _ended = false;

            _initialPos = transform.position;
        }

        void Update()
        {
            if (_sitPhase && !_ended)
            {
                // Release is checked before dragging, so a release frame never moves the animal.
                // The return tween runs on every release in the sit phase, whether or not this
                // animal was grabbed.
                if (Input.GetMouseButtonUp(0))
                {
                    _grabbed = false;
                    gameObject.transform.DOMove(_initialPos, 0.5f).SetEase(Ease.Linear);
                    gameObject.GetComponent<Animator>().SetBool("float", false);
                }
                else if (_grabbed)
                {
                    Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // Depth is kept 0.1 in front of the start depth, e.g. a start z of 0 gives a
                    // dragged z of -0.1.
                    gameObject.transform.position = new Vector3(mouse.x, mouse.y, _initialPos.z - 0.1f);
                }

            }
        }
        #endregion

        void buttonDown()
        {
            // enabled does not stop this method from being called, so the check is made here.
            if (!enabled)
                return;

            if (_ended)
            {
                gameObject.GetComponent<Animator>().SetTrigger("touch");
            }
            else if (!_sitPhase)
            {
                _controller.animalQuiet(gameObject);
            }
            else
            {
                _grabbed = true;
                gameObject.GetComponent<Animator>().SetBool("float", true);
                gameObject.GetComponent<Renderer>().sortingOrder = 20;
                UtilSound.StopSoundID(gameObject.name);
            }
        }

        public void SitPhase()
        {
            _sitPhase = true;
        }

        void OnTriggerStay2D(Collider2D other)
        {
            if (!_sitPhase || _ended)
                return;

            // A chair is only taken after release, so dragging across a chair does not seat the
            // animal. The return tween then carries it, and a chair it overlaps on the way can
            // catch it.
            if (_grabbed)
                return;


            if (!other.gameObject.name.Contains("chair"))
                return;

            // A name such as "chair3" gives index 3. A suffix that is not an integer makes
            // int.Parse throw.
            int chairIndex = int.Parse(other.gameObject.name.Replace("chair", string.Empty));

            if (!_controller.chairsUsed[chairIndex])
            {
                // Kills the return tween started on release, which would otherwise keep moving the
                // animal after it is parented to the chair.
                DOTween.Kill(gameObject.transform);
                gameObject.GetComponent<Animator>().SetTrigger("sit");

                gameObject.transform.SetParent(other.transform);
                transform.localPosition = satPosition;
                transform.eulerAngles = Vector3.zero;

                _controller.AnimalSit(chairIndex);

                // The order was set to 20 on grab and is not reset, so a seated animal ends at 19.
                gameObject.GetComponent<Renderer>().sortingOrder--;
                // From here on, further trigger stays return early and presses go to the "touch"
                // branch.
                _ended = true;
            }

        }
    }
}
