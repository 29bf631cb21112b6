/*
 * Drives a bedroom lamp that two animated characters react to. Each frame, the lamp state sets the
 * light and darkness objects and nudges both animators toward standby when lit, or toward
 * pre-sleep when dark, unless the radio is playing. A tap toggles the lamp only once the radio has
 * granted its reward. Before that, the tap counts as wrong and the light flickers.
 */
using System.Collections;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L8
{
	public class BedroomLampManager : MonoBehaviour
	{
		private void Update()
		{
			// Skipped during a blink, since checkLamp would otherwise force the light back on
			// every frame and hide the flicker.
			if (!this.blinking)
			{
				this.checkLamp();
			}
		}

		private void checkLamp()
		{
			if (this.on)
			{
				this.lightSource.SetActive(true);
				this.darkness.SetActive(false);
				// The tag checks keep the trigger from being set again each frame once the
				// animator is already resting, refusing, waiting or dancing.
				if (!this.bedroomManager.bedroomRadioManager.on && !this.bedroomManager.animators[0].GetCurrentAnimatorStateInfo(0).IsTag("StandBy") && !this.bedroomManager.animators[0].GetCurrentAnimatorStateInfo(0).IsTag("Nono") && !this.bedroomManager.animators[0].GetCurrentAnimatorStateInfo(0).IsTag("Waiting") && !this.bedroomManager.animators[0].GetCurrentAnimatorStateInfo(0).IsTag("Dancing"))
				{
					this.bedroomManager.animators[0].SetTrigger("StandBy");
				}
				if (!this.bedroomManager.bedroomRadioManager.on && !this.bedroomManager.animators[1].GetCurrentAnimatorStateInfo(0).IsTag("StandBy") && !this.bedroomManager.animators[1].GetCurrentAnimatorStateInfo(0).IsTag("Nono") && !this.bedroomManager.animators[1].GetCurrentAnimatorStateInfo(0).IsTag("Waiting") && !this.bedroomManager.animators[1].GetCurrentAnimatorStateInfo(0).IsTag("Dancing"))
				{
					this.bedroomManager.animators[1].SetTrigger("StandBy");
				}
			}
			if (!this.on)
			{
				this.lightSource.SetActive(false);
				this.darkness.SetActive(true);
				// While the radio plays, the radio manager drives the animators, so the lamp
				// leaves them alone.
				if (!this.bedroomManager.bedroomRadioManager.on)
				{
					// A character whose blanket is done is not sent back to pre-sleep.
					if (!this.bedroomManager.animators[0].GetCurrentAnimatorStateInfo(0).IsTag("PreSleep") && !this.bedroomManager.bedroomBlanketManager.blanket0Done)
					{
						this.bedroomManager.animators[0].SetTrigger("PreSleep");
					}
					if (!this.bedroomManager.animators[1].GetCurrentAnimatorStateInfo(0).IsTag("PreSleep") && !this.bedroomManager.bedroomBlanketManager.blanket1Done)
					{
						this.bedroomManager.animators[1].SetTrigger("PreSleep");
					}
				}
			}
		}

		[ContextMenu("Light - Interaction")]
		public void LightInteraction()
		{
			if (this.bedroomManager.bedroomRadioManager.rewardEarned)
			{
				this.on = !this.on;
				UtilSound.PlaySound("Game/02BE", ".wav", 1f);
				UtilSound.StopSoundID("Radio");
				if (this.on)
				{
					// Cancels a voice sequence still running from an earlier toggle before
					// starting a new one.
					base.StopAllCoroutines();
					base.StartCoroutine(this.lampOnVoice());
					for (int i = 0; i < this.bedroomManager.animals.Count; i++)
					{
						UtilSound.StopSoundID(this.bedroomManager.animals[i].ToString());
					}
					return;
				}
				UtilSound.PlayVoiceID("Other/128", 125, "Lamp", ".wav");
				base.StopAllCoroutines();
				if (!this.rewardEarned)
				{
					// The lamp's reward is granted only the first time it goes off; later toggles
					// just play the voice.
					this.bedroomManager.markerManager.RewardEarned(4, false, 1f);
					this.rewardEarned = true;
					return;
				}
			}
			else
			{
				this.lightVoiceWrong();
				this.startBlink();
			}
		}

		[ContextMenu("Blink")]
		private void startBlink()
		{
			// The flag keeps repeated wrong taps from stacking flickers; Blink clears it when it
			// ends.
			if (!this.blinking)
			{
				base.StartCoroutine(this.Blink());
				this.blinking = true;
			}
		}

		private IEnumerator lampOnVoice()
		{
			AudioClip clip = UtilSound.PlayVoiceID("Other/126", 126, "Lamp", ".wav");
			// Waits out the first clip so the second voice starts after it instead of over it.
			yield return new WaitForSeconds(clip.length);
			UtilSound.PlayVoiceID("Other/127", 126, "Lamp", ".wav");
			yield break;
		}

		private void lightVoiceWrong()
		{
			this.bedroomManager.Incorrect();
		}

		private IEnumerator Blink()
		{
			UtilSound.PlaySoundID("Game/01BE", "lamp", ".wav", 1f);
			// Off 0.2 s, on 0.3 s, off 0.15 s, then on again: about 0.65 s in total.
			this.lightSource.SetActive(false);
			yield return new WaitForSeconds(0.2f);
			this.lightSource.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			this.lightSource.SetActive(false);
			yield return new WaitForSeconds(0.15f);
			this.lightSource.SetActive(true);
			this.blinking = false;
			yield break;
		}

		public MH2Controller bedroomManager;

		public GameObject lamp;

		public GameObject lightSource;

		public GameObject darkness;

		/// <summary>
		/// The lamp starts lit, so the first valid tap turns it off.
		/// </summary>
		public bool on = true;

		public bool rewardEarned;

		private bool blinking;
	}
}
