/*
 * Relays UI clicks to the subscription controller, passing a pressed option's index or the back
 * press straight through.
 */
using UnityEngine;

public class GalrotroSubscriptionActions : MonoBehaviour 
{
	public GalrotroSubscriptionController _controller;

	public void OnButtonPressed(int option)
	{
		_controller.OnButtonPressed(option);
	}

	public void OnGalrotroBackClick()
	{
		_controller.OnBackPressed();
	}
}
