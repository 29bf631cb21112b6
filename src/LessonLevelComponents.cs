/*
 * Drives the in-activity level gear. It spins the gear one full turn over two seconds, in opposite
 * directions for level up and level down, and shows the gear image, colour and number for a level
 * through LevelGear.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LessonLevelComponents : MonoBehaviour
{
	public Canvas			canvas;
	
	public	LessonLevelController	Controller;
	
	public 	GameObject	Settings;
	
	public	GameObject 	Gear;
	public	GameObject 	GearExplain;
	public	GameObject 	GearExplainBG;
	public	SVGImporter.SVGImage	GearImage;
		
	public	Text		LevelText;
	public	Text		GearSettingsText;
	public	Text		ExampleSettingsText;
	
	public	Slider		Slider;

	public void LevelUp()
	{
		Vector3 rotationValue = Gear.transform.eulerAngles;
		// FastBeyond360 makes DOTween rotate the full 360 degrees instead of treating the target
		// as the same angle; LevelDown adds 360 to turn the other way.
		rotationValue.z -= 360;
		Gear.transform.DORotate( rotationValue, 2, RotateMode.FastBeyond360 );
	}
	
	public void LevelDown()
	{
		Vector3 rotationValue = Gear.transform.eulerAngles;
		rotationValue.z += 360;
		Gear.transform.DORotate( rotationValue, 2, RotateMode.FastBeyond360 );
	}
	
	public void UpdateGraphics( int level )
	{
		GearImage.vectorGraphics = LevelGear.GetImage(level);
		LevelText.color = LevelGear.GetColor(level);
		LevelText.text = level.ToString();
	}
}
