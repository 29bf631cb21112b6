/*
 * Passes a CamelInside call on this object on to ufoManager.PutCamelInside.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L6
{
    public class CamelBridge : MonoBehaviour
    {
        public UFOManager ufoManager;

        void CamelInside()
        {
            ufoManager.PutCamelInside();
        }
    }
}
