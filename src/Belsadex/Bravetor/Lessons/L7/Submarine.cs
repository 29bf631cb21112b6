/*
 * Moves a submarine left in local space and wraps it from x below -16 to 16. It also keeps its GAF
 * clip looping within one of two 60-frame ranges. With colorBlue false the clip loops back to 0
 * from frame 60 or 61. With colorBlue true it loops back to 61 from frame 119 or 120. A tap flips
 * colorBlue and shifts the current frame by 60 into the other range, so the animation keeps its
 * place.
 */
using UnityEngine;
using GAF.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L7 
{
public class Submarine : MonoBehaviour
{
	private const float SPEED = 1f;
    private const float FRAME_TIME = 1 / 30f;

    public GAFBakedMovieClip gafMovieClip;

    private bool colorBlue;

    private float _nextFrameTime;
    private Vector3 _pos;

    private void Update()
    {

        updatePos();

        updateToFrameAnimator(gafMovieClip.getCurrentFrameNumber());

    }

    private void updateToFrameAnimator(uint frame)
    {
        // Each check matches two neighbouring frames, so the loop still restarts if only one of
        // them is seen.
        if (!colorBlue && frame >= 60 && frame <= 61)
            gafMovieClip.gotoAndPlay(0);
        if (colorBlue && frame >= 119 && frame <= 120)
            gafMovieClip.gotoAndPlay(61);
    }

	private void updatePos () {
		// The position is re-read from the transform each frame, so changes made elsewhere are
		// kept rather than overwritten.
		_pos = transform.localPosition;
		
		_pos.x -= Time.deltaTime * SPEED;
		if (_pos.x < -16) _pos.x = 16;
		
		transform.localPosition = _pos;
	}


	void click () {
		HAS2Voices.instance.playSecondaryVoice("133", ".mp3");

        colorBlue = !colorBlue;

        var frame = gafMovieClip.getCurrentFrameNumber();
		// Example: a tap at frame 30 turns colorBlue on and jumps to frame 90. A tap at 90 turns
		// it off and jumps back to 30.
		if (!colorBlue) {
			frame -= 60;
		} else {
			frame += 60;
		}
		gafMovieClip.gotoAndPlay(frame);

        AudioEngine.Sound("Game/Submarino", "Submarine").SetFormat(AudioFormat.aif).Play(true);
	}
	
}

}
