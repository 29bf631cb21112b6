/*
 * Holds inspector references for ReferralController, which shows one of the two canvas groups
 * depending on the current reward and sets the buttons, slider and text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReferralComponents : MonoBehaviour
{
	#region Serialize properties

	[Header("Canvas")]
	public CanvasGroup canvasNoRewarded;
	public CanvasGroup canvasRewarded;

	[Header("Buttons")]
	public GameObject buttonFacebook;
	public GameObject buttonEmail;
	public GameObject buttonWhatsApp;
	public GameObject buttonOther;

	[Header("Slider")]
	public Slider daysLeftSlider;

	[Header("Texts")]
	public Text sliderText;

	#endregion
}
