/*
 * On click, plays a bubble sound and multiplies every emitter's emission range by 4 for 2.8
 * seconds. activ blocks new clicks meanwhile, so the factor is never applied twice.
 */
using UnityEngine;
using Belsadex.Bravetor.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L9
{
	public class SnowLake : MonoBehaviour {
		public EllipsoidParticleEmitter[] emitters;

		#region Temporíja
		private bool activ;
		#endregion

		private void Start () {
		}

		#region Temporíja
		private void click() {
			if(activ)
				return;
			activ = true;
			 AudioEngine.Sound ("Game/bubles", "Bubbles")
						.SetFormat (AudioFormat.wav)
						.Play ();
			foreach(EllipsoidParticleEmitter e in emitters){
				e.minEmission *= 4;
				e.maxEmission *= 4;
			}
			StartCoroutine(Common.functionWithDelay(finish, 2.8f));
		}

		void finish(){
			foreach(EllipsoidParticleEmitter e in emitters){
				// Divides by the same 4 to restore the values from before the click.
				e.minEmission /= 4;
				e.maxEmission /= 4;
			}
			activ = false;
		}
		#endregion
	}
}
