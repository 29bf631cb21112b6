/*
 * Plays sounds for the Elliot character at chosen animation frames. updateToFrameAnimator switches
 * on the frame number it receives and, on a match, builds a WAV sound from the Animations/Elliot
 * folder through AudioEngine and plays it; every other frame number is ignored.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L22
{
    public class ElliotSoundManagerMH3 : MonoBehaviour
    {


        void updateToFrameAnimator(int numberOfFrame)
        {
            switch (numberOfFrame)
            {
                //OPEN PG
                case 1814:
                    AudioEngine.Sound("Animations/Elliot/ShowUp", "Elliot").SetFormat(AudioFormat.wav).Play();
                    break;
                //PORT 1
                case 1411:
                    AudioEngine.Sound("Animations/Elliot/Happy", "Elliot").SetFormat(AudioFormat.wav).Play();
                    break;
                //PORT 2
                case 1740:
                    AudioEngine.Sound("Animations/Elliot/No", "Elliot").SetFormat(AudioFormat.wav).Play();
                    break;
                //SALUDO
                case 847:
                // Two frames share the greeting clip, so it plays at both 847 and 2145.
                case 2145:
                    AudioEngine.Sound("Animations/Elliot/Hello", "Elliot").SetFormat(AudioFormat.wav).Play();
                    break;

                //BIG ROAR
                case 339:
                    AudioEngine.Sound("Animations/Elliot/RoarBelly", "Elliot").SetFormat(AudioFormat.wav).Play();
                    break;

                // Three frames reuse the Step1 clip, so it plays three times between frames 1825
                // and 1919.
                case 1825:
                case 1871:
                case 1919:
                    AudioEngine.Sound("Animations/Elliot/Step1", "Elliot").SetFormat(AudioFormat.wav).Play();
                    break;
            }
        }
    }


}
