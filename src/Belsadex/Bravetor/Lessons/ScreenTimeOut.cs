using UnityEngine;

namespace Belsadex.Bravetor.Lessons 
{
    public class ScreenTimeOut : MonoBehaviour {

        // Use this for initialization
	    void Start () {
            // Unity reads sleepTimeout in seconds: 5 * 60 = 300, five minutes without input.
            Screen.sleepTimeout = 5 * 60; // 5 minutos = 300
	    }
    }
}
