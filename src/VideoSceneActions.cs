/*
 * Forwards the scene's UI events to the VideoSceneController in m_controller, one method per
 * event; OnEndDrag calls the controller's OnDragEnd.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoSceneActions : MonoBehaviour 
{
	public VideoSceneController m_controller;
	
	public void OnCanvasPressed(){m_controller.OnCanvasPressed();}

	public void OnBackPressed(){m_controller.OnBackPressed();}
	
	public void OnMainButtonPressed() {m_controller.OnMainButtonPressed();}	
	

	public void OnBeginDrag() {m_controller.OnBeginDrag();}

	public void OnDrag() {m_controller.OnDrag();}

	public void OnEndDrag() {m_controller.OnDragEnd();}
	public void OnClick() {m_controller.OnClick();}
}
