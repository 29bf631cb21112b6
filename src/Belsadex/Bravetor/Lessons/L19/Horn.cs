/*
 * Forwards each press on this object to the controller's bothQuiet, which is looked up in Start.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L19
{
    public class Horn : MonoBehaviour
    {
        private MF2Controller _controller;

        #region Unity Lifecycle

        void Start()
        {
            _controller = FindObjectOfType<MF2Controller>();
        }

        #endregion

        void buttonDown()
        {
            _controller.bothQuiet();
        }
    }
}
