/*
 * Counts taps aloud. Each playVoice call advances a counter from 1 to 9 and plays that number's
 * clip, then plays the element's own sound once the clip ends: singular for 1, plural above 1.
 * Five seconds without a tap reset the counter to zero.
 */
using UnityEngine;
using System.Collections;

namespace Belsadex.Bravetor.Lessons{		

public class CountElements : MonoBehaviour {
	public enum EGender {un, uno, una};
	
	private const float RESTART_TIME = 5f;
  int count = 0;
  public string elementSound;
  public string elementSoundPlural;
  float _timeRestart = 0;
  public EGender gender;
	
	System.Collections.IEnumerator coroutineToStop;
  void Update()
  {
      // update the clicks counter
      if (Time.time < _timeRestart) return;
      // This line is reached only once the five-second deadline has passed. Setting the deadline
      // to infinity makes the reset run once and then wait for the next tap.
      count = 0;
      _timeRestart = Mathf.Infinity;
  }
  public void playVoice()
  {
  	// This runs before count is incremented, so the 41+count clip it stops is the number from the
  	// previous tap.
  	stopAllVoices();
  	
    count++;
    // The counter wraps: after 9 the next tap gives 10, which becomes 1.
    if (count >= 10)
    {
       count = 1;
    }
		string valSound;
    // Only count 1 depends on gender, choosing among the clips "41", "41bis" and "42".
    if(count == 1){
    	valSound = "41";
    	if(gender == EGender.un){
    		valSound = "41";
    	}else if(gender == EGender.uno){
    		valSound = "41bis";
    	}else{
    		valSound = "42";
    	}
    	valSound = valSound.ToString();
    }else{
    	// Counts 2 to 9 map to clip names "43" to "50"; for example, count 3 gives "44".
    	valSound = ((41+count).ToString());
    }
		HAS2Voices.instance.playSecondaryVoice(valSound, ".wav", true);
    float duration = HAS2Voices.instance.getPlaySecondaryVoice(valSound, ".wav");
    // The element sound starts 0.3 seconds after the reported length of the number clip.
    duration += 0.3f;
    coroutineToStop = secondPart(duration);
    StartCoroutine(coroutineToStop);
    _timeRestart = Time.time + RESTART_TIME;
  }
  	void stopAllVoices(){
  		if(coroutineToStop != null){
  			StopCoroutine(coroutineToStop);
  		}
  		HAS2Voices.instance.stopSoundCount("41", ".wav");
  		HAS2Voices.instance.stopSoundCount("41bis", ".wav");
  		HAS2Voices.instance.stopSoundCount("42", ".wav");
  		HAS2Voices.instance.stopSoundCount((41+count).ToString(), ".wav");
  		HAS2Voices.instance.stopSoundCount(elementSound, ".mp3");
  		HAS2Voices.instance.stopSoundCount(elementSoundPlural, ".mp3");
  	}

	System.Collections.IEnumerator secondPart(float delay){
	  yield return new WaitForSeconds(delay);
	  // This reads count when the delay ends, not when the tap happened.
	  HAS2Voices.instance.playSecondaryVoice(count > 1 ? elementSoundPlural:elementSound, ".mp3", true);
	  coroutineToStop = null;
  }
}
}
