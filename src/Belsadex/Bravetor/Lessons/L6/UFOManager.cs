using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L6
{
    public class UFOManager : MonoBehaviour
    {
        public GameObject camel;

        /// <summary>
        /// Called when the camel has gone up the bridge: it is inside the UFO, out of sight.
        /// </summary>
        public void PutCamelInside()
        {
            camel.SetActive(false);
        }
    }
}
