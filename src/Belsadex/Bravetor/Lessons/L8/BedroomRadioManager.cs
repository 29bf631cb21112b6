/*
 * Runs a bedroom radio. While on, it shows music notes, blocks sleep and makes one of two
 * characters dance while the other stands by. While off, it silences the dance sounds and returns
 * characters to standby; once the toy part is finished, it also shows the futon, grants a one-time
 * reward and allows sleep. The dancing side flips whenever a dance state ends or the radio is
 * switched off, and while on, a reminder voice repeats on a timer.
 */
using System.Collections;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L8
{
	public class BedroomRadioManager : MonoBehaviour
	{
		private void Start()
		{
			// Hooks this manager into the dance state on both animators, so leaving that state
			// calls ChangeSide.
			this.bedroomManager.animators[0].GetBehaviour<FinishDance>().radio = this;
			this.bedroomManager.animators[1].GetBehaviour<FinishDance>().radio = this;
		}

		private void Update()
		{
			this.CheckRadio();
			this.CheckVoiceStop();
		}

		private void CheckRadio()
		{
			if (this.on)
			{
				this.bedroomManager.bedroomFutonManager.HideObjects();
				this.bedroomManager.canSleep = false;
				ParticleSystem.EmissionModule emission = this.musicalNotes.emission;
				emission.enabled = true;
				// setDance makes these triggers fire once per side; ChangeSide clears it so the
				// next frame starts the other character.
				if (this.dancingSide == BedroomRadioManager.Side.Left && !this.setDance)
				{
					this.bedroomManager.animators[0].SetTrigger("Dancing");
					this.bedroomManager.animators[1].SetTrigger("StandBy");
					this.setDance = true;
					return;
				}
				if (this.dancingSide == BedroomRadioManager.Side.Right && !this.setDance)
				{
					this.bedroomManager.animators[1].SetTrigger("Dancing");
					this.bedroomManager.animators[0].SetTrigger("StandBy");
					this.setDance = true;
					return;
				}
			}
			else
			{
				// These are the IDs the characters' dance sounds play under.
				UtilSound.StopSoundID("1");
				UtilSound.StopSoundID("2");
				UtilSound.StopSoundID("All");
				ParticleSystem.EmissionModule emission2 = this.musicalNotes.emission;
				emission2.enabled = false;
				for (int i = 0; i < this.bedroomManager.animators.Count; i++)
				{
					// Characters already resting, refusing, pre-sleeping, waiting or asleep keep
					// their state.
					if (!this.bedroomManager.animators[i].GetCurrentAnimatorStateInfo(0).IsTag("StandBy") && !this.bedroomManager.animators[i].GetCurrentAnimatorStateInfo(0).IsTag("Nono") && !this.bedroomManager.animators[i].GetCurrentAnimatorStateInfo(0).IsTag("PreSleep") && !this.bedroomManager.animators[i].GetCurrentAnimatorStateInfo(0).IsTag("Waiting") && !this.bedroomManager.animators[i].GetCurrentAnimatorStateInfo(0).IsTag("Sleep"))
					{
						this.bedroomManager.animators[i].SetTrigger("StandBy");
					}
				}
				if (this.bedroomManager.finishedToyPart && !this.on)
				{
					this.bedroomManager.bedroomFutonManager.ShowObjects();
					if (!this.rewardEarned)
					{
						this.bedroomManager.markerManager.RewardEarned(3, true, 1f);
						this.rewardEarned = true;
					}
					this.bedroomManager.canSleep = true;
				}
				if (this.bedroomManager.finishedToyPart && this.on)
				{
					this.bedroomManager.bedroomFutonManager.HideObjects();
				}
			}
		}

		public void ChangeSide()
		{
			if (this.dancingSide == BedroomRadioManager.Side.Left)
			{
				this.dancingSide = BedroomRadioManager.Side.Right;
			}
			else if (this.dancingSide == BedroomRadioManager.Side.Right)
			{
				this.dancingSide = BedroomRadioManager.Side.Left;
			}
			this.setDance = false;
		}

		private void CheckVoiceStop()
		{
			if (this.on)
			{
				this.timeOn += Time.deltaTime;
				// On reaching the threshold, the timer is set to minus the clip length, so the
				// next voice waits for the clip plus the threshold. With a 2 s clip and a 5 s
				// threshold, the next voice comes 7 s later. The timer keeps its value while the
				// radio is off.
				if (this.timeOn >= this.timeRadioUntilVoice)
				{
					this.timeOn = -this.PlayVoiceStopRadio();
				}
			}
		}

		public IEnumerator showBubble()
		{
			this.bedroomManager.radioBalloonAdjust = true;
			yield return new WaitForSeconds(2f);
			this.bedroomManager.radioBalloonAdjust = false;
			yield break;
		}

		private IEnumerator radioOffVoice()
		{
			UtilSound.ChangeVoicePriority(0);
			AudioClip clip = UtilSound.PlayVoiceID("Other/131", 121, "Radio", ".wav");
			yield return new WaitForSeconds(clip.length);
			// The extra wait runs only when the lamp is lit.
			if (this.bedroomManager.bedroomLampManager.on)
			{
				yield return new WaitForSeconds(UtilSound.PlayVoiceLength("Other/127", 122, ".wav"));
			}
			yield break;
		}

		public void RadioInteraction()
		{
			this.on = !this.on;
			if (!this.on)
			{
				// Flipping the side here means the other character dances the next time the radio
				// goes on.
				this.ChangeSide();
				UtilSound.PlaySoundIDLoop("Game/BEM1", "Background", ".wav", 0.8f);
				for (int i = 0; i < this.bedroomManager.animals.Count; i++)
				{
					UtilSound.StopSoundID(this.bedroomManager.animals[i].ToString());
				}
				if (this.bedroomManager.finishedToyPart)
				{
					base.StartCoroutine(this.radioOffVoice());
				}
			}
			else
			{
				UtilSound.StopSoundID("Background");
				for (int j = 0; j < this.bedroomManager.animals.Count; j++)
				{
					UtilSound.StopSoundID(this.bedroomManager.animals[j].ToString());
				}
				if (this.bedroomManager.finishedToyPart && this.rewardEarned)
				{
					UtilSound.ChangeVoicePriority(0);
					// Cancels a still-running off voice or bubble before the turn-on voices start.
					base.StopAllCoroutines();
					base.StartCoroutine(this.RadioTurnedOnVoices());
				}
			}
			UtilSound.PlaySound("Game/08BE", ".wav", 1f);
		}

		private IEnumerator RadioTurnedOnVoices()
		{
			// Stops voices played under the lamp's ID so they don't overlap the radio's.
			UtilSound.StopSoundID("Lamp");
			if (this.bedroomManager.finishedToyPart)
			{
				AudioClip clip = UtilSound.PlayVoiceID("Other/123", 123, "Radio", ".wav");
				yield return new WaitForSeconds(clip.length + 0.3f);
			}
			UtilSound.PlayVoiceID("Other/124", 124, "Radio", ".wav");
			yield break;
		}

		private float PlayVoiceStopRadio()
		{
			AudioClip clip;
			// Which clip plays depends on whether the toy part is finished; its length sets the
			// gap before the next reminder.
			if (this.bedroomManager.finishedToyPart)
			{
				clip = UtilSound.PlayVoiceID("Other/123", 100, "Radio", ".wav");
			}
			else
			{
				clip = UtilSound.PlayVoiceID("Other/124", 124, "Radio", ".wav");
			}
			return clip.length;
		}

		public MH2Controller bedroomManager;

		public ParticleSystem musicalNotes;

		public bool rewardEarned;

		public bool on;

		public GameObject backgroundMusic;

		private BedroomRadioManager.Side dancingSide;

		private bool setDance;

		private float timeOn;

		/// <summary>
		/// Seconds the radio must stay on before the first reminder voice.
		/// </summary>
		public float timeRadioUntilVoice = 5f;

		private enum Side
		{
			Left,
			Right
		}
	}
}
