/*
 * Each click plays a sound and turns emission on for all emitters. Update turns it off once
 * TIME_EMMITING seconds have passed since the latest click, so repeated clicks extend the burst.
 */
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class SnowMountains : MonoBehaviour {
		private const float TIME_EMMITING = 2;

		public EllipsoidParticleEmitter[] emmiters;

		private bool _emmiting;
		
		private float _lastClick;

		private void Update () {
			if(!_emmiting)
				return;
			// For example, clicks at 1 s and 2.5 s stop emission just after 4.5 s.
			if(Time.time > _lastClick + TIME_EMMITING){
				_emmiting = false;
				emmit(false);
			}
		}

		#region Temporíja
		private void click () {
			AudioEngine.Sound ("Game/mountainSnow", "Mountain")
						.SetFormat (AudioFormat.wav)
						.Play ();
			_emmiting = true;
			_lastClick = Time.time;
			emmit(true);
		}

		void emmit(bool enable) {
			foreach(EllipsoidParticleEmitter e in emmiters)
				e.emit = enable;
		}

		#endregion
	}
}
