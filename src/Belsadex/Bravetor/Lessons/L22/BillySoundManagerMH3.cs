/*
 * Plays Billy's sound effects at animation frames 18, 352, 658 and 998, with "Billy" as
 * AudioEngine's second argument.
 */
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L22
{
public class BillySoundManagerMH3 : MonoBehaviour {

    /// <summary>
    /// Any other frame number plays nothing.
    /// </summary>
    private void updateToFrameAnimator(int numberOfFrame) {
        switch (numberOfFrame) {
            case 18: {
                    AudioEngine.Sound("Animations/Billy/Fly", "Billy").SetFormat(AudioFormat.aif).Play();
                } break;
            case 352: {
                    AudioEngine.Sound("Animations/Billy/Whistle", "Billy").SetFormat(AudioFormat.aif).Play();
                } break;
            case 658: {
                    AudioEngine.Sound("Animations/Billy/No", "Billy").SetFormat(AudioFormat.aif).Play();
                } break;
            case 998: {
                    AudioEngine.Sound("Animations/Billy/Happy", "Billy").SetFormat(AudioFormat.wav).Play();
                } break;
        }
    }

}
}
