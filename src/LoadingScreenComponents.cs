/*
 * Holds the loading screen's widgets and registers itself on its controller during Awake.
 * SetPlayButton either shows a pulsing play button in place of the loading animation, or hides the
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingScreenComponents : MonoBehaviour
{	
	[Header("Scripts")]
	public LoadingScreenController controller;
	
	[Header("Objects")]
	public GameObject play;
	public GameObject animation;
	public Text		level;
	public Image			background;
	public SVGImporter.SVGImage levelBackground;
	public GameObject[]	animationPieces;
	public GameObject	levelNode;
	public Transform		leftGrid;	
	public Transform		rightGrid;	
	
	[Header("Activity Graphics")]
	public Image			activityIcon;
	public Text		activityName;
	
	void Awake()
	{
		controller.components = this;
	}
	
	public void SetPlayButton( bool enabled )
	{
		if( enabled )
		{
			play.SetActive(true);
			animation.SetActive(false);
			// Loops of −1 with Yoyo pulse the button endlessly between its current scale and 0.8,
			// each leg lasting 0.8 seconds; the disable branch only deactivates the button.
			play.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutCubic);
		}
		else
		{
			play.SetActive(false);
		}
	}
}
