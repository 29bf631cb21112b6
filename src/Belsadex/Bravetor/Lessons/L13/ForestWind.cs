/*
 * On click, starts the wind animation, nudges the listed oscillators, and plays the wind sound and
 * a voice; a delayed call then switches the animation off.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class ForestWind : MonoBehaviour {

        public Animator wind;
        public Oscillate[] oscillate;

        private Vector2 _lastTouch;

        void forestClick() {
            wind.SetBool("animate", true);
            foreach (Oscillate o in oscillate) {
                // Only oscillators whose _position lies within ±1 get the extra 5, so ones already
                // swinging wide are not pushed further.
                if (Mathf.Abs(o._position) < 1) {
                    o.incrementOscillation(5);
                }
            }
            // Cancelling pending coroutines before starting a new delayed stop means rapid clicks
            // keep the wind going until the delay of 1 after the last click.
            StopAllCoroutines();
            StartCoroutine(Common.functionWithDelay(new SimpleFunction(stopWindAnimation), 1));
            AudioEngine.Sound("Game/wind", "wind", string.Empty).SetVolume(50).Play(false);
            HAS2Voices.instance.playSecondaryVoice("60", ".mp3", false);
        }

        void stopWindAnimation() {
            wind.SetBool("animate", false);
        }
    }
}
