/*
 * Slides the sledge left on one click and back home on the next, each time with a voice and a
 * sound. Clicks during motion are ignored.
 */
using UnityEngine;
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class Sledge : MonoBehaviour {
		private const float TIME_GO_BACK = 4;
		private float speed;
		#region TemporÍJA
		private Vector3 position;
		private Vector3 originalPosition;
		private Vector3 finalPosition;

		private void Awake(){
			originalPosition = position = transform.position;
			
		}
		#endregion
		private void Update(){
			if(speed == 0)
				return;
			// Positive speed means the push: it drops by 1 per second, so a start of 2 covers
			// about 2 units in 2 seconds.
			if(speed > 0){
				position.x -= speed * Time.deltaTime;
				speed -= Time.deltaTime ;
				transform.position = position;
				if(speed < 0){
					finalPosition = position;
					speed = 0;
				}
			}
			else{
				// Speed runs from -1 to 0 over TIME_GO_BACK seconds, so speed + 1 is the 0-to-1
				// lerp factor from the stopped spot back home.
				speed += Time.deltaTime / TIME_GO_BACK;
				if(speed > 0){
					speed = 0;
					position = originalPosition;
				}
				transform.position = Vector3.Lerp(finalPosition, originalPosition, speed + 1);
			}
		}

		#region Temporíja
		private void clickSledge(){
			if(speed != 0)
				return;

			HAS2Voices.instance.playSecondaryVoice("93", ".mp3");
			if(position == originalPosition){
				speed = Random.Range(2, 2.25f);
				AudioEngine.Sound ("Game/sled1", "Sled")
						.SetFormat (AudioFormat.aif)
						.Play ();
			}
			else{
				speed = -1;
				AudioEngine.Sound ("Game/sled2", "Sled")
						.SetFormat (AudioFormat.aif)
						.Play ();			
			}
		}
		#endregion
	}
}
