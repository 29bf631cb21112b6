/*
 * Shows one of four error screens on a canvas, or hides them all; ShowPage enables the canvas and
 * Hide disables it.
 */
using UnityEngine;

public class OfflineModeView : MonoBehaviour {

	public enum Page
	{
		error1, error2, error3, errorPayment
	}
	
	public Canvas canvas;
	public GameObject error1Screen;
	public GameObject error2Screen;
	public GameObject error3Screen;
	public GameObject errorPaymentScreen;

	public void ShowPage(OfflineModeView.Page page) {
		canvas.enabled = true;
		// Clearing every screen first leaves at most the requested one active.
		HidePages();
		switch(page) {
		case OfflineModeView.Page.error1:
			error1Screen.SetActive(true);
			break;
		case OfflineModeView.Page.error2:
			error2Screen.SetActive(true);
			break;
		case OfflineModeView.Page.error3:
			error3Screen.SetActive(true);
			break;
		case OfflineModeView.Page.errorPayment:
			errorPaymentScreen.SetActive(true);
			break;
		}
	}
	
	public void Hide() {
		HidePages();
		canvas.enabled = false;
	}
	
	private void HidePages() {
		error1Screen.SetActive(false);
		error2Screen.SetActive(false);
		error3Screen.SetActive(false);
		errorPaymentScreen.SetActive(false);
	}
		
}
