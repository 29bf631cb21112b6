/*
 * Loops a bar-equalizer animation over the children of barsParent while enabled. Each bar grows by
 * heightVariation with a staggered delay, then shrinks back to the first bar's starting height.
 * Once every bar has shrunk, the cycle restarts after timeToRestart. All tweens share one id, so
 * OnDisable can kill them, reset every bar's height and unblock input.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SubscriptionSpinning : MonoBehaviour
{

	public Transform barsParent;
	private int _finishedBarsStep1;
	private int _finishedBarsStep2;
	private float _initialHeight;
	public float timeBetweenBars = 0.15f;
	public float timeBetweenUpAndDown = 0.15f;
	public float sizeChangeTime = 0.08f;
	public float heightVariation = 10f;
	public float timeToRestart = 1f;

	void OnEnable()
	{
		animateBars();
	}

	private void animateBars()
	{
		_finishedBarsStep1 = 0;
		_finishedBarsStep2 = 0;

		for (int i = 0; i < barsParent.childCount; ++i)
		{
			RectTransform bar = barsParent.GetChild(i).GetComponent<RectTransform>();
			if (i == 0)
			{
				// The height comes from the first bar only, so every bar grows from and returns to
				// that bar's height.
				_initialHeight = bar.sizeDelta.y;
			}

			DOTween.To(() => bar.sizeDelta.y, delegate (float value)
			{
				bar.sizeDelta = new Vector2(bar.sizeDelta.x, value);
			}, _initialHeight + heightVariation, sizeChangeTime).SetDelay(timeBetweenBars * i).OnComplete(animateBarInverse).SetId("subscriptionSpinning");
		}
	}

	private void animateBarInverse()
	{
		// Grow tweens have equal length and staggered delays, so they finish in child order; the
		// count of finished grows therefore picks the bar to shrink.
		RectTransform bar = barsParent.GetChild(_finishedBarsStep1).GetComponent<RectTransform>();
		DOTween.To(() => bar.sizeDelta.y, delegate (float value)
		{
			bar.sizeDelta = new Vector2(bar.sizeDelta.x, value);
		}, _initialHeight, sizeChangeTime).SetDelay(timeBetweenUpAndDown).OnComplete(finishAnimation).SetId("subscriptionSpinning");

		_finishedBarsStep1++;
	}

	private void finishAnimation()
	{
		_finishedBarsStep2++;

		// Every bar has shrunk, so the cycle is complete and can be restarted.
		if (_finishedBarsStep2 >= barsParent.childCount)
		{
			StartCoroutine(restart());
		}
	}

	IEnumerator restart()
	{
		yield return new WaitForSeconds(timeToRestart);
		animateBars();
	}

	void OnDisable()
	{
		DOTween.Kill("subscriptionSpinning");

		if (barsParent == null)
		{
			return;
		}

		for (int i = 0; i < barsParent.childCount; ++i)
		{
			RectTransform bar = barsParent.GetChild(i).GetComponent<RectTransform>();
			// Bars are reset to the stored height because killed tweens leave them mid-size.
			bar.sizeDelta = new Vector2(bar.sizeDelta.x, _initialHeight);
		}
		AppController.SetInputBlocked(false);
	}
}
