/*
 * Shows the slider's level as a number and a localized example text, coloured with a pixel sampled
 * from the gradient image.
 */
using UnityEngine;

public class LearningGearView : MonoBehaviour {
	
	[HideInInspector]
	public LearningGearController	controller;

	// Use this for initialization
	void Start ()
	{
		ChangeLevel();
	}

	public void ChangeLevel()
	{
		LearningGearComponents comp = controller.components;
		
		// Flooring means value 3.7 shows 3 and the exampleLevel3 text, while the colour below uses
		// the unfloored 3.7.
		int level = Mathf.FloorToInt( comp.levelSlider.value );

		comp.level.text = level.ToString();
		
		Texture2D gradientTexture = comp.gradient.sprite.texture;
		
		// Maps slider values 1 through 6 onto 0 through 1 across the gradient: e.g. value 4 gives
		// 0.6, so a 200-pixel-wide texture is sampled at x 120 on its middle row.
		float percent = (comp.levelSlider.value - 1) / 5;
		int pixelX = Mathf.RoundToInt( gradientTexture.width * percent );
		int pixelY = Mathf.RoundToInt( gradientTexture.height * 0.5f );
		
		comp.levelExample.text = Localization.GetText( "lessonsMechanic.exampleLevel" + level );

		Color levelColor = gradientTexture.GetPixel( pixelX, pixelY );
		comp.gear.color = levelColor;
		comp.level.color = levelColor;
		comp.levelExample.color = levelColor;
	}
}
