/*
 * Assigns m_tag to this object's tag in Awake, before any Start.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons 
{
    public class SetTag : MonoBehaviour
    {
        public string m_tag;
	
        void Awake ()
        {
            gameObject.tag = m_tag;
        }
    }
}
