/*
 * Plays Elliot's sounds on chosen animation frames, and unlisted frames play nothing. Most clips
 * carry the name Elliot, which GlassListener passes to StopSound when the glass step ends.
 */
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L12
{
    public class ElliotSoundManagerMH4 : MonoBehaviour
    {
        void updateToFrameAnimator(int numberOfFrame)
        {
            switch (numberOfFrame)
            {
                case 2307:
                    AudioEngine.Sound("Animations/Elliot/ShowUp", "Elliot").Play();
                    break;
                case 967:
                    AudioEngine.Sound("Animations/Elliot/Happy", "Elliot").Play();
                    break;
                case 1302:
                    AudioEngine.Sound("Animations/Elliot/No", "Elliot").Play();
                    break;
                case 2477:
                    AudioEngine.Sound("Animations/Shared/Fluffy", "Elliot").Play();
                    break;
                case 2054:
                    AudioEngine.Sound("Animations/Shared/Rinse", "Elliot").Play();
                    break;
                case 2114:
                    AudioEngine.Sound("Animations/Shared/Spit", "Elliot").Play();
                    break;
                case 1702:
                    AudioEngine.Sound("Animations/Elliot/Hello", "Elliot").Play();
                    break;
                case 339:
                    AudioEngine.Sound("Animations/Elliot/RoarBelly", "Elliot").Play();
                    break;
                // HappyNaked loops under showerSound, which BathroomShowerManager stops when the
                // water is switched on for Elliot.
                case 2162:
                    AudioEngine.Sound("Animations/Elliot/HappyNaked", "showerSound").Loop(true).Play(true);
                    break;
                // Frames 2361 and 2401 both start the same looping dryer clip under the Elliot
                // name.
                case 2361:
                    AudioEngine.Sound("Animations/Elliot/Dryer", "Elliot").Loop(true).Play(true); 
                    break;
                case 2401:
                    AudioEngine.Sound("Animations/Elliot/Dryer", "Elliot").Loop(true).Play(true); 
                    break;
                case 3186:
                    AudioEngine.Sound("Animations/Elliot/WetSurprise", "Elliot").Play();
                    break;
                // Three footstep frames, 50 frames apart, share one clip.
                case 1389:
                case 1439:
                case 1489:
                    AudioEngine.Sound("Animations/Elliot/Step1", "Elliot").Play();
                    break;
            }
        }
    }
}
