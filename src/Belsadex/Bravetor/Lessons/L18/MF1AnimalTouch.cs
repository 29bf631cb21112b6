/*
 * Forwards a button press on this animal to the scene's MF1Controller, passing this GameObject.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L18
{
public class MF1AnimalTouch : MonoBehaviour
{
	MF1Controller _controller;
    void Start()
    {
        _controller = GameObject.FindObjectOfType<MF1Controller>();

		
    }

	void buttonDown () 
	{
		// Does nothing if no MF1Controller was found at Start.
		if (_controller)
			_controller.AnimalClickNotification(gameObject);

    }
}
}
