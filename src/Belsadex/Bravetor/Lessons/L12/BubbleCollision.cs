/*
 * Each particle collision message shrinks the other object's scale toward zero by the frame's
 * deltaTime fraction; a null object is ignored.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L12
{
    public class BubbleCollision : MonoBehaviour
    {

        void OnParticleCollision(GameObject other)
        {
            if(other != null)
            {
                other.transform.localScale = Vector2.Lerp(other.transform.localScale, Vector2.zero, Time.deltaTime);
            }

        }

    }
}
