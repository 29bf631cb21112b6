/*
 * Fades the small-screen and both preview canvas groups to one alpha over a given time, tagging
 * all three DOTween tweens with a shared id.
 */
using DG.Tweening;
using UnityEngine;

public class KidsModeView : MonoBehaviour
{
	public KidsModeController controller;
	
	[Header("Canvas Groups")]
	public CanvasGroup canvasSmallScreen;
	public CanvasGroup previewCanvasBackground;
	public CanvasGroup previewCanvasForeground;

	public void DoMouthElementsFade(float value, float time)
	{
		// Killing that id first stops an unfinished fade, such as the 0 alpha set on activity
		// change, from overriding the new target.
		DG.Tweening.DOTween.Kill("MouthElements");
		canvasSmallScreen.DOFade(value, time).SetId("MouthElements");
		previewCanvasBackground.DOFade(value, time).SetId("MouthElements");
		previewCanvasForeground.DOFade(value, time).SetId("MouthElements");
	}
}
