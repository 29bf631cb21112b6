/*
 * Plays Billy's sounds on chosen animation frames; updateToFrameAnimator maps frame numbers to
 * clips, and any other frame plays nothing. Most clips carry the name Billy, which GlassListener
 * passes to StopSound. Frame 1180 starts the looping laugh under showerSound, which
 * BathroomShowerManager stops when the water starts for Billy.
 */
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L12
{
    public class BillySoundManagerMH4 : MonoBehaviour
    {

        void updateToFrameAnimator(int numberOfFrame)
        {
            switch (numberOfFrame)
            {
                case 18:
                    AudioEngine.Sound("Animations/Billy/Fly", "Billy").Play();
                    break;
                case 352:
                    AudioEngine.Sound("Animations/Billy/Whistle", "Billy").Play();
                    break;
                case 480:
                    AudioEngine.Sound("Animations/Billy/No", "Billy").Play();
                    break;
                case 741:
                    AudioEngine.Sound("Animations/Billy/Happy", "Billy").Play();
                    break;
                case 1565:
                    AudioEngine.Sound("Animations/Shared/Fluffy", "Billy").Play();
                    break;
                case 1093:
                    AudioEngine.Sound("Animations/Shared/Rinse", "Billy").Play();
                    break;
                case 1160:
                    AudioEngine.Sound("Animations/Shared/Spit", "Billy").Play();
                    break;
                case 1180:
                    AudioEngine.Sound("Animations/Billy/LaughingShower", "showerSound").Loop(true).Play(true);
                    break;
            }
        }
    }
}
