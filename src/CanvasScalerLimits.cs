/*
 * Rescales the attached RectTransform once, at Start, so that its size relative to the physical
 * screen stays within per-axis bounds. It shrinks the rect when either axis is too large, and it
 * enlarges the rect only when no shrinking was needed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScalerLimits : MonoBehaviour {
	
	public float minSizeX = 0.5f;
	public float maxSizeX = 0.8f;
	public float minSizeY = 0.2f;
	public float maxSizeY = 0.8f;
	
	void Start () {
		updateLimits ();
	}
	
	private void updateLimits() {

		// Screen.dpi is 0 when the device cannot report it, so 96 is assumed in that case and the
		// divisions below stay finite.
		float dpi = Screen.dpi == 0 ? 96 : Screen.dpi;
		
		float widthIN = Screen.width / dpi;
		float heightIN = Screen.height / dpi;
		
		float widthMM = widthIN * 25.4f;
		float heightMM = heightIN * 25.4f;
		
		RectTransform rt = GetComponent<RectTransform>();
		float sx =  rt.rect.width / widthMM;
		float sy = rt.rect.height / heightMM;
		
		float multipliter = 1f;
		
		// When both axes are too large, the smaller shrink factor wins. Example: at 96 dpi a 1920
		// px screen is 508 mm wide, so a rect 508 wide gives sx 1.0 and the multiplier becomes
		// 0.8.
		if (sx > maxSizeX) {
			multipliter = maxSizeX / sx;
		}
		if (sy > maxSizeY) {
			float scalerY = maxSizeY / sy;
			multipliter = multipliter < scalerY ? multipliter : scalerY;
		}
		
		// Growth is considered only when no shrink was applied, and the larger of the two growth
		// factors wins.
		if (multipliter == 1f) {
			if (sx < minSizeX) {
				multipliter = minSizeX / sx;
			}
			if (sy < minSizeY) {
				float scalerY = minSizeY / sy;
				multipliter = multipliter < scalerY ? scalerY : multipliter;
			}
		}
		
		rt.localScale = new Vector3 (multipliter, multipliter, multipliter);
	}
}
