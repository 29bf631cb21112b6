/*
 * Spins the figure clockwise on each click, with a sound and the controller's voice.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class GingerMan : MonoBehaviour {
		public CountElements controller;
		private float velocity;
		private Vector3 angle;

		private void Update(){
			if(velocity <= 0)
				return;
			angle.z -= Time.deltaTime * velocity * 360;
			velocity -= Time.deltaTime;
			this.transform.eulerAngles = angle;
		}

		private void gingerClick(){
			// Speed is in turns per second: +1.5 when at or below 0.5, else +1, capped at 5, and
			// it decays by 1 per second, so one click from rest gives about 1.1 turns.
			velocity += velocity <= .5f ? 1.5f : 1;
			Belsadex.Bravetor.Core.Audio.AudioEngine.Sound ("Game/gingerbread", "Gingerbread")
						.SetFormat (Belsadex.Bravetor.Core.Audio.AudioFormat.wav)
						.Play ();
			if (velocity > 5)
				velocity = 5;
			controller.playVoice ();
		}

	}
}
