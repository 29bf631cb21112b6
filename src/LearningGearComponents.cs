/*
 * Holds inspector-assigned widgets of the learning gear screen, which LearningGearView reads to
 * show the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LearningGearComponents : MonoBehaviour
{
	public Canvas			canvas;
	public Text				level;
	public Slider			levelSlider;
	public Image			gradient;
	public SVGImporter.SVGImage	gear;
	public Text				levelExample;
}
