/*
 * Holds the background, icon and text of one loading-screen word entry.
 */
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;

public class LoadingScreenElement : MonoBehaviour {

	public SVGImage background;
	public Image icon;
	public Text text;
}
