/*
 * Holds inspector references for the welcome screen: decorative scene pieces under Details, and
 * under Share the share text and buttons that WelcomeManager hides during the welcomeSubscription
 * experiment.
 */
using UnityEngine;

public class WelcomeComponents : MonoBehaviour
{
	[Header("Details")]
	[SerializeField] public GameObject mountain_back;
	[SerializeField] public GameObject mountain_front;
	[SerializeField] public GameObject pine_front;
	[SerializeField] public GameObject pine_back;
	[SerializeField] public GameObject brush_big;
	[SerializeField] public GameObject brush_right;
	[SerializeField] public GameObject cloud_tree;
	[SerializeField] public GameObject cloud_back;
	[SerializeField] public GameObject brush_front;
	[SerializeField] public GameObject rock_front;
	[SerializeField] public GameObject sun;
	[SerializeField] public GameObject right_text;

	[Header("Share")]
	[SerializeField] public GameObject shareText;
	[SerializeField] public GameObject shareButton;
	[SerializeField] public GameObject skipButton;
}
