/*
 * Slides the snail from x -14 to 14 over 40 seconds and loops back to the start. A click pauses
 * the snail for six seconds while it plays the interaction animation and a voice clip.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
	public class Snail :MonoBehaviour
	{
        private const float TOTAL_TIME = 40f;
        public Animator animator;
		public float startPos;
	    private float pos;
        private Vector3 position;
        private float hidden;

		private float startPosX = -14f;
		private float targetPosX = 14f;
	    public int frameSound;
	    
        void Awake(){
			position =  transform.position;
			pos = startPos;
		}

		void Update (){

			// While hidden counts down, the snail stays still; movement resumes on the first frame
			// it reaches zero or below.
			if (hidden > 0){
				hidden -= Time.deltaTime;
				return;
			}

			if (hidden <= 0)
				movement () ;

		}

		void movement () {
			
			// pos is a 0 to 1 fraction of the crossing; startPos picks where in the loop the snail
			// begins.
			pos += Time.deltaTime / TOTAL_TIME;

			// Wraps instead of clamping, e.g. 1.01 becomes 0.01, so the snail jumps back to x -14.
			if (pos > 1) 
				pos-- ;

			position.x = startPosX + (targetPosX - startPosX) * pos;
			transform.position = position;

		}

		void clickSnail () {
			hidden = 6;
            animator.SetTrigger("Interaction");
            HAS2Voices.instance.playSecondaryVoice("66" , ".mp3");

        }

        void updateToFrameAnimator(int numFrame)
        {
            if(numFrame == frameSound)
                AudioEngine.Sound("Game/Snail3");
        }
    }
}
