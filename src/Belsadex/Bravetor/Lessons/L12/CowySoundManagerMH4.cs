/*
 * Plays Cowy's sounds on chosen animation frames; case order in the switch doesn't matter, and
 * unlisted frames play nothing. Most clips carry the name Cowy, which GlassListener passes to
 * StopSound, while Clap and Happy get no name. Frame 1208 starts the looping laugh under
 * showerSound, which BathroomShowerManager stops in HideObjects for Cowy.
 */
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L12
{
    public class CowySoundManagerMH4 : MonoBehaviour
    {
        void updateToFrameAnimator(int numberOfFrame)
        {
            switch (numberOfFrame)
            {
                case 2:
                    AudioEngine.Sound("Animations/Cowy/Shows", "Cowy").Play();
                    break;
                case 151:
                    AudioEngine.Sound("Animations/Cowy/Hello", "Cowy").Play();
                    break;
                case 286:
                    AudioEngine.Sound("Animations/Cowy/Shake", "Cowy").Play();
                    break;
                case 661:
                    AudioEngine.Sound("Animations/Cowy/Clap").Play();
                    break;
                case 625:
                    AudioEngine.Sound("Animations/Cowy/Happy").Play();
                    break;
                case 534:
                    AudioEngine.Sound("Animations/Cowy/No", "Cowy").Play();
                    break;
                case 1615:
                    AudioEngine.Sound("Animations/Shared/Fluffy", "Cowy").Play();
                    break;
                case 1099:
                    AudioEngine.Sound("Animations/Shared/Rinse", "Cowy").Play();
                    break;
                case 1153:
                    AudioEngine.Sound("Animations/Shared/Spit", "Cowy").Play();
                    break;
                case 1208:
                    AudioEngine.Sound("Animations/Cowy/LaughingShower2", "showerSound").Loop(true).Play(true);
                    break;
            }
        }
    }
}
