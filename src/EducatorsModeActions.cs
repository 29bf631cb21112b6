/*
 * Forwards each UI callback one to one to the matching method on controller, which must be
 * assigned before any callback fires. OnClickForParents passes true to OpenForParents.
 */
using UnityEngine;

public class EducatorsModeActions : MonoBehaviour {
	[HideInInspector]
	public EducatorsModeController controller;
	
	public void OnClickForParents() {
		controller.OpenForParents(true);
	}
	
	public void OnClickFavorites() {
		controller.ShowFavorites();
	}
	
	public void OnCloseFavorites() {
		controller.HideFavorites();
	}
	
	public void OnClickKidsMode() {
		controller.OpenKidsMode();
	}
	
	public void OnClickDownloaderMgr() {
		controller.OpenDownloaderMgr();
	}
	
	public void OnTopicScrollDragBegin() {
		controller.OnTopicScrollDragBegin();
	}
}
