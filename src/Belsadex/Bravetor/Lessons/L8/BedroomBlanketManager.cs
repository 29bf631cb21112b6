/*
 * Runs the blanket step of the bedroom game. The player drags each of two blankets vertically to
 * scrub its GAF clip. A clip that gets within 8 frames of its end counts as done, and its collider
 * is disabled. While the lamp is off, each covered animal is sent to "Sleep". Once both are done
 * it plays a closing voice, disables interaction and the radio, records a win and returns via
 * goToMenu. Turning the radio on rewinds both blankets and resets their state.
 */
using UnityEngine;
using System.Collections;
using GAF.Core;

namespace Belsadex.Bravetor.Lessons.L8 
{
    public class BedroomBlanketManager : MonoBehaviour {

        public float timeUntilAdvice = 5;

		public MH2Controller bedroomManager;

		public GameObject[] blankets;
		public GAFBakedMovieClip[] gafMovieClips;

		public bool blanket0Done;
		public bool blanket1Done;

		/// <summary>
		/// Last scrubbed frame of each blanket. They are only updated while that blanket is dragged
		/// with a non-zero vertical delta.
		/// </summary>
		uint frame0;
		uint frame1;

		bool finish;

	    private float timeAcum;

	    void Update ()
		{
			// All blanket logic runs only while the radio is off. The else branch undoes progress
			// while it is on.
			if(!bedroomManager.bedroomRadioManager.on)
			{

				if(bedroomManager.bedroomInteractionManager.objectTouched == blankets[0] && Input.touchCount == 1)
				{
					if(Input.GetTouch(0).deltaPosition.y != 0)
					{
						frame0 = gafMovieClips[0].getCurrentFrameNumber();
						// Vertical touch movement in pixels is added to the frame and clamped to
						// 0..49. A delta of 3.6 rounds to 4, moving frame 10 to 14.
						frame0 = (uint)Mathf.Clamp(frame0 + Mathf.RoundToInt(Input.GetTouch(0).deltaPosition.y),0,49);
						gafMovieClips[0].gotoAndStop(frame0);
					}
					// The blanket is done near the clip's end. With 50 frames the threshold is 42.
					// Clearing objectTouched releases the drag.
					if(frame0 >= gafMovieClips[0].getFramesCount() - 8)
					{
						bedroomManager.bedroomInteractionManager.objectTouched = null;
						blankets[0].GetComponent<Collider2D>().enabled = false;

						blanket0Done = true;
					}
				}

				if(bedroomManager.bedroomInteractionManager.objectTouched == blankets[1] && Input.touchCount == 1)
				{
					if(Input.GetTouch(0).deltaPosition.y != 0)
					{
						frame1 = gafMovieClips[1].getCurrentFrameNumber();
						frame1 = (uint)Mathf.Clamp(frame1 + Mathf.RoundToInt(Input.GetTouch(0).deltaPosition.y),0,49);
						gafMovieClips[1].gotoAndStop(frame1);
					}
					if(frame1 >= gafMovieClips[1].getFramesCount() - 8)
					{
						bedroomManager.bedroomInteractionManager.objectTouched = null;
						blankets[1].GetComponent<Collider2D>().enabled = false;

						blanket1Done = true;
					}
				}

				if(blanket0Done && !bedroomManager.bedroomLampManager.on)
				{
					AnimatorStateInfo state = bedroomManager.animators[0].GetCurrentAnimatorStateInfo(0);

					// The trigger is only set when the state lacks the Sleep tag, so it is not
					// re-fired every frame once asleep.
					if(!state.IsTag("Sleep"))
						bedroomManager.animators[0].SetTrigger("Sleep");
				}

				if(blanket1Done && !bedroomManager.bedroomLampManager.on)
				{
					AnimatorStateInfo state = bedroomManager.animators[1].GetCurrentAnimatorStateInfo(0);

					if(!state.IsTag("Sleep"))
						bedroomManager.animators[1].SetTrigger("Sleep");
				}

				// finish makes this run once. The lamp must also be off, so both blankets done
				// with the lamp on waits until it is switched off.
				if(blanket0Done && blanket1Done && !finish && !bedroomManager.bedroomLampManager.on)
				{
					finish = true;

					UtilSound.PlayVoice("Other/112",130,".wav");

					bedroomManager.bedroomInteractionManager.objectTouched = null;
					bedroomManager.bedroomInteractionManager.enabled = false;
					bedroomManager.bedroomRadioManager.enabled = false;

					StartCoroutine(goToMenu());

				}

			    // Hint timer: it counts while the lamp is off and both blankets have been moved.
			    // Setting it to minus the clip's length delays the next countdown until the clip
			    // ends. With a 3 second clip and timeUntilAdvice 5, the next hint comes 8 seconds
			    // later.
			    if (!bedroomManager.bedroomLampManager.on && frame0 > 0 && frame1 > 0) {
			        timeAcum += Time.deltaTime;
			        if (timeAcum >= timeUntilAdvice) {
			            timeAcum = -UtilSound.PlayVoiceLength("Other/133", 123, ".wav");
			        }
			    }
			}
			else
			{
				// Eases each clip toward frame 0. The uint cast truncates, so frame 5 at a lerp
				// factor of 0.13 becomes 4, and the clip reaches 0.
				gafMovieClips[0].gotoAndStop((uint)Mathf.Lerp(gafMovieClips[0].getCurrentFrameNumber(),0,Time.deltaTime * 8));
				gafMovieClips[1].gotoAndStop((uint)Mathf.Lerp(gafMovieClips[1].getCurrentFrameNumber(),0,Time.deltaTime * 8));

				blanket0Done = false;
				blanket1Done = false;

				frame0 = 0;
				frame1 = 0;

				blankets[0].GetComponent<Collider2D>().enabled = true;
				blankets[1].GetComponent<Collider2D>().enabled = true;
			}

		}
	    IEnumerator goToMenu()
		{


			// Win counter: it is created at 1 when absent and incremented after that.
			if(!PlayerPrefs.HasKey("Game4Wins")) 
			{
				PlayerPrefs.SetInt("Game4Wins",1);
			}
			else
			{
				PlayerPrefs.SetInt("Game4Wins",PlayerPrefs.GetInt("Game4Wins") + 1);
			}

			bedroomManager.markerManager.ShowMarkerFinal();

			// The final marker stays up for 4 seconds before backButton is called.
			yield return new WaitForSeconds(4);

			bedroomManager.backButton();

		}
	}
}
