/*
 * Shows or hides the For Parents main canvas by toggling its enabled flag through the controller's
 * components.
 */
using UnityEngine;

public class ForParentsView : MonoBehaviour {
	[HideInInspector] public ForParentsController controller;
	
	public void EnableRender(){
		controller.components.canvasMain.enabled = true;
	}
	
	public void DisableRender(){
		controller.components.canvasMain.enabled = false;
	}
}
