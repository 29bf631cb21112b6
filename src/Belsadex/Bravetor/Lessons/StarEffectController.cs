using UnityEngine;

namespace Belsadex.Bravetor.Lessons 
{
    /// <summary>
    /// Star effect controller.
    /// </summary>
    public class StarEffectController : MonoBehaviour
    {
        // Time between the beginning of each star
        private const float TIME_BETWEEN_STARS = 0.15f;
    
        // Prefab to put in sarsFather and needed for position
        public GameObject startPrefab;
    
        // Num stars in this explosion
        private int numStars;

        void Awake ()
        {
        }
    
        /// <summary>
        /// Makes the stars.
        /// </summary>
        public void makeStars ()
        {

            // Finds only active children with StarEffect. Coroutines run on this controller, so
            // disabling it stops stars that are still waiting.
            foreach(StarEffect star in GetComponentsInChildren<StarEffect>())
            {
                StartCoroutine(star.startAnimation());
            }
        }

        void Update ()
        {
        }
    }
}
