/*
 * Holds inspector references to the video scene's controller, slider, buttons, canvas group and
 * time labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoSceneComponents : MonoBehaviour 
{
	public VideoSceneController m_controller;

	public Slider 	_slider;
	public Image 	_sliderButton;
	public CanvasGroup _canvas;
	public Image	_mainButton;
	
	public Text		_current_time;
	public Text		_total_time;
}
