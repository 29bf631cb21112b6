/*
 * Handles taps on the shipwreck: each tap plays a voice line, and a tap while the Animator is in
 * IDLE starts the "animate" trigger and its first sound. Such a tap can also spawn a kraken copy
 * one second later, but at most once per ten seconds. updateToFrameAnimator plays the sound whose
 * entry in soundsOrderFrame matches a given frame number.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L7 
{
public class Shipwreck : MonoBehaviour {
	
	private Animator _animator;
	public GameObject kraken;
	
	private const float TIME_NEXT_KRAKEN = 10f;
	
	/// <summary>
	/// Earliest Time.time at which another kraken may spawn. It starts at 0, so the first accepted
	/// tap always spawns one.
	/// </summary>
	private float _nextKraken;
	
	public int[] soundsOrderFrame;
	public string[] soundsOrderName;
	
	void Awake () {
		_animator = GetComponent<Animator>();
		
		_nextKraken = 0f;
	}


	void click () {
		HAS2Voices.instance.playSecondaryVoice("138", ".mp3");
		
		// The voice above plays on every tap, but the animation and sound only start from IDLE, so
		// repeated taps mid-animation do nothing more.
		if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("IDLE")) return;
		
		_animator.SetTrigger("animate");
		AudioEngine.Sound(soundsOrderName[0]).SetFormat(AudioFormat.aif).Play();

		// Cooldown check. An accepted tap at t=3 spawns a kraken and sets the next allowed spawn
		// to t=13. Accepted taps before then only animate.
		if (Time.time < _nextKraken) return;
		
		StartCoroutine(Common.functionWithDelay(appearKraken, 1f));
		
		_nextKraken = Time.time + TIME_NEXT_KRAKEN;
	}
	
	private void appearKraken () {
		var k = Instantiate(kraken);
		k.SetActive(true);
	}
	
	private void updateToFrameAnimator(int frame)
	{
		// soundsOrderFrame and soundsOrderName are parallel arrays indexed by i. Every index whose
		// frame equals the given frame plays its sound.
		for (int i = 0; i < soundsOrderName.Length; ++i)
		{
		    if (frame == soundsOrderFrame[i])
		        AudioEngine.Sound(soundsOrderName[i], "Shipwreck").SetFormat(AudioFormat.aif).Play(true);
		}
	}
	
}
}
