/*
 * Forwards a click on an activity item to its controller as a user-initiated run.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Belsadex.Bravetor.Analytics;

public class KidsActivityActions : MonoBehaviour {

    [HideInInspector]
    public KidsActivityController controller;

    public void ON_ACTIVITY_CLICK(){
        controller.Run(true);
    }
}
