/*
 * Button handlers for the rate-us popup: Good and Bad switch the controller's step, while Yes,
 * Later and No act on whichever step is current.
 */
using UnityEngine;

public class RateUsActions : MonoBehaviour
{
	/// <summary>
	/// Assigned by RateUsController in Awake.
	/// </summary>
	[HideInInspector]
	public RateUsController controller;

	public void OnGoodClick()
	{
		controller.GoToStep(RateUsController.Step.Good);
	}

	public void OnBadClick()
	{
		controller.GoToStep(RateUsController.Step.Bad);
	}

	public void OnYesClick()
	{
		controller.SelectYes();
	}

	public void OnLaterClick()
	{
		controller.SelectLater();
	}

	public void OnNoClick()
	{
		controller.SelectNo();
	}
}
