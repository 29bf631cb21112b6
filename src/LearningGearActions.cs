/*
 * Button callbacks for the learning gear screen: Back closes the screen, and the slider change
 * redraws the view.
 */
using UnityEngine;

public class LearningGearActions : MonoBehaviour
{
	[HideInInspector]
	public LearningGearController controller;
	[HideInInspector]
	public LearningGearView view;
	
	public void OnBackClick()
	{
		LearningGearController.Destroy();
	}
	
	private void OnChangeSliderLevel()
	{
		view.ChangeLevel();
	}
}
