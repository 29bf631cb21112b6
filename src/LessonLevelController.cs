/*
 * Keeps the current activity's effective level and the settings panel that shows it. Create
 * instantiates the learning gear prefab once into a static instance with its canvas hidden, Init
 * sets the level and redraws, and LevelUp and LevelDown change it by one with a gear spin.
 * OnGearClick freezes time, pauses audio and opens the settings with the current level.
 * OnSettingsBackClick undoes these and closes the panel; both report to analytics with the current
 * activity's ID.
 */
using UnityEngine;
using DG.Tweening;
using Belsadex.Bravetor.Core.Audio;
using Analytics = Belsadex.Bravetor.Analytics;

public class LessonLevelController : MonoBehaviour {

	private static LessonLevelController instance;
	
	public	LessonLevelComponents	Components;
	
	private int _effectiveLevel;
	private string source;
	
	public static void Create() {
		if (instance == null) {
			GameObject obj = (GameObject)Resources.Load( "Interface/Learning Gear/UI - Learning Gear" );
			GameObject regObj = Instantiate(obj);
			instance = regObj.GetComponent<LessonLevelController>();
			instance.Components.canvas.enabled = false;
		}
	}
	
	public static LessonLevelController GetInstance()
	{
		return instance;
	}

	public void Init( int effectiveLevel )
	{
		_effectiveLevel = effectiveLevel;
		Components.UpdateGraphics(_effectiveLevel);
	}

	/// <summary>
	/// Stops at the top level (6); LevelGear clamps the image but not the colour.
	/// </summary>
	public void LevelUp()
	{
		if (_effectiveLevel >= 6)
			return;
		_effectiveLevel++;
		Components.LevelUp();
		Components.UpdateGraphics(_effectiveLevel);
	}
	
	public void LevelDown()
	{
		// No lower bound here; LevelGear maps levels under 1 to the Level1 look, so level 0 shows
		// the text 0 with the Level1 image and colour.
		_effectiveLevel--;
		Components.LevelDown();
		Components.UpdateGraphics(_effectiveLevel);
	}
	
	public void OnGearClick()
	{
		// Time scale 0 halts time-scaled updates while the settings panel is open;
		// OnSettingsBackClick must run to restore 1 and resume audio.
		Time.timeScale = 0;
		AudioEngine.PauseAll();
		Components.Slider.value = _effectiveLevel;
		Components.GearSettingsText.text = _effectiveLevel.ToString();
		Components.Settings.SetActive( true );
		
		Analytics.Events.LearningGears.SendLearningGearsEnter(AppController.GetInstance().CurrentActivity.ID,"activity");
	}
	
	public void OnSettingsBackClick()
	{
		Time.timeScale = 1;
		AudioEngine.ResumeAll();
		Components.Settings.SetActive( false );
		Analytics.Events.LearningGears.SendLearningGearsExit(AppController.GetInstance().CurrentActivity.ID,"activity");
	}
}
