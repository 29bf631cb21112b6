/*
 * Setting doPhoto saves Screenshot.png at superSize times screen resolution on the next Update,
 * then clears the flag.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons 
{
    public class Screenshot : MonoBehaviour
    {
        public bool doPhoto;
        public int superSize = 2;
	
	    void Update ()
        {
            if (doPhoto) {
                Application.CaptureScreenshot("Screenshot.png", superSize);
                doPhoto = false;
            }
	    }
    }
}
