/*
 * Lets the player bring the glass to the character's mouth after brushing. Holding it on the mouth
 * empties the tap water and eases the glass to the mouth. returnGlass then scores the step, resets
 * the tap, slides the glass back and starts the shower step. The trigger callbacks keep the
 * triggering flag, and Update runs easing, input and the return slide in that order.
 */
using System.Collections;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L12
{
	public class GlassListener : MonoBehaviour
	{

		public MH4Controller bathroomManager;
		public bool drinking;
		public bool returned;
		float startTime;
		bool triggering;
		bool adjust;
		bool returning;

		/// <summary>
		/// Only the mouth object sets or clears triggering; with no mouth assigned, contacts are
		/// ignored.
		/// </summary>
		void OnTriggerEnter2D(Collider2D collider)
		{
			if (bathroomManager.characterSetup.mouth == null)
			{
				return;
			}
			if (collider.gameObject == bathroomManager.characterSetup.mouth)
			{
				triggering = true;
			}
		}

		void OnTriggerExit2D(Collider2D collider)
		{
			if (bathroomManager.characterSetup.mouth == null)
			{
				return;
			}
			if (collider.gameObject == bathroomManager.characterSetup.mouth)
			{
				triggering = false;
			}
		}

		void Update()
		{
			adjustGlass();
			handleEvents();
			returningGlass();
		}

		void handleEvents()
		{
			// The setup block runs once, guarded by adjust; StartToEmpty runs on every frame the
			// condition holds, restarting the tap's empty clock each time.
			if (triggering && Input.GetMouseButton(0) && bathroomManager.toothBrushListener.cleaned)
			{
				if (!adjust)
				{
					drinking = true;
					GetComponent<EnhancementShake>().enabled = false;
					adjust = true;
					bathroomManager.characterSetup.animator.speed = 1;
					bathroomManager.bathroomInteractionManager.DisableInteraction();
					bathroomManager.characterSetup.animator.SetTrigger("Drinking");
					startTime = Time.timeSinceLevelLoad;
				}

				GetComponent<Rigidbody2D>().isKinematic = true;
				bathroomManager.bathroomTapManager.StartToEmpty();
			}

			// Releasing the button over the glass before the teeth are clean counts as an
			// incorrect answer.
			if (Input.GetMouseButtonUp(0) && !bathroomManager.toothBrushListener.cleaned)
			{
				var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				var hit = Physics2D.Raycast(ray.origin,ray.direction);
				if(hit.collider != null && hit.collider.gameObject.tag == "BathroomGlass")
				{
					bathroomManager.SendMessageToGameManager("Incorrect");
				}
			}
		}

		/// <summary>
		/// The fraction is the seconds since drinking began, so one second later the glass lands
		/// exactly on the mouth point; the equality check then fires and returnGlass starts.
		/// </summary>
		void adjustGlass()
		{
			if (adjust)
			{
				transform.position = Vector3.Lerp(transform.position, bathroomManager.characterSetup.mouthPosition.position + bathroomManager.characterSetup.offsetGlass, Time.timeSinceLevelLoad - startTime);
			}
			if (transform.position == bathroomManager.characterSetup.mouthPosition.position + bathroomManager.characterSetup.offsetGlass &&
				adjust)
			{
				adjust = false;
				triggering = false;
				GetComponent<Rigidbody2D>().isKinematic = true;
				GetComponent<Collider2D>().enabled = false;
				bathroomManager.bathroomInteractionManager.DisableInteraction();
				StartCoroutine(returnGlass());
			}
		}

		void returningGlass()
		{
			if (returning)
			{
				// Fraction deltaTime times 10 eases the glass to its resting spot; returnGlass
				// clears returning after four seconds.
				transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(5.83f, -6.23f, 0f), Time.deltaTime * 10);
			}
		}

		/// <summary>
		/// Order: score, 0.4 s, tap reset and mask cleared, 0.2 s, reward marker 0, 4 s of sliding
		/// back, then the sound named after the animal stops, the brush props hide, the shower
		/// shows, and the sponge objective starts after the voice.
		/// </summary>
		IEnumerator returnGlass()
		{
			bathroomManager.SendMessageToGameManager("Correct");
			bathroomManager.SendMessageToGameManager("FinishObjective");
			yield return new WaitForSeconds(0.4f);
			bathroomManager.bathroomTapManager.Reset();
			bathroomManager.bathroomTapManager.waterMask.GetComponent<SpriteRenderer>().material.SetFloat("_Fill", 0);
			returning = true;
			returned = true;
			yield return new WaitForSeconds(0.2f);
			bathroomManager.markerManager.RewardEarned(0, true, 1);
			yield return new WaitForSeconds(4);
			returning = false;
			AudioEngine.StopSound(bathroomManager.animal.ToString());
			bathroomManager.bathroomBrushManager.HideObjects();
			bathroomManager.bathroomShowerManager.ShowObjects();
			bathroomManager.characterSetup.animator.SetTrigger("Showering");
			yield return new WaitForSeconds(AudioEngine.Voice("Other/78").Play().GetLength() + MH4Controller.TIME_BETWEEN_SOUNDS);
			bathroomManager.SendMessageToGameManager("StartObjective", LessonObjectiveWords.words_L12[BathroomObjects.Sponge]);
			bathroomManager.bathroomInteractionManager.EnableInteraction();
		}
	}
}
