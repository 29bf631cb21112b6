/*
 * Plays a character sound whenever updateToFrameAnimator receives one of a fixed set of animation
 * frame numbers. Each matching case builds an AIFF sound from the Animations/Cowy folder through
 * AudioEngine, passing "Cowy" as its second argument, and plays it at once; any other frame number
 * does nothing.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L22 
{
    public class CowySoundManagerMH3 : MonoBehaviour {

        /// <summary>
        /// Keeps no state, so a frame number sent twice plays its clip twice, and a skipped frame
        /// number plays nothing.
        /// </summary>
        void updateToFrameAnimator(int numberOfFrame)
        {
            switch (numberOfFrame)
            {
                // CALLBACK apertura personaje
                case 2:
                    AudioEngine.Sound("Animations/Cowy/Shows", "Cowy").SetFormat(AudioFormat.aif).Play();
                    break;

                // CALLBACK saludo
                case 612:
                    AudioEngine.Sound("Animations/Cowy/Hello", "Cowy").SetFormat(AudioFormat.aif).Play();
                    break;

                // CALLBACK Intentar
                case 763:
                    AudioEngine.Sound("Animations/Cowy/Shake", "Cowy").SetFormat(AudioFormat.aif).Play();
                    break;

                // CALLBACK clap Final
                case 1130:
                    AudioEngine.Sound("Animations/Cowy/Clap", "Cowy").SetFormat(AudioFormat.aif).Play();
                    break;

                // CALLBACK CLAP
                case 1096:
                    AudioEngine.Sound("Animations/Cowy/Happy", "Cowy").SetFormat(AudioFormat.aif).Play();
                    break;

                //CALLBACK NO
                case 1007:
                    AudioEngine.Sound("Animations/Cowy/No", "Cowy").SetFormat(AudioFormat.aif).Play();
                    break;


            }
        }
    }

}
