/*
 * Maps animation frame numbers to Lisa's sound effects. For each frame number listed,
 * updateToFrameAnimator plays one clip through AudioEngine.Sound with "Lisa" as the second
 * argument. Any other frame plays nothing.
 */
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L21
{
public class LisaSoundManagerMH1 : MonoBehaviour {
    /// <summary>
    /// Only exact frame matches play, so a frame number that is never passed in never triggers its
    /// clip. The cases are not in frame order: 384, 527, 684 and 829 come after 1397.
    /// </summary>
    private void updateToFrameAnimator(int numberOfFrame) {
        switch (numberOfFrame) {
            case 89: {
                    AudioEngine.Sound("Animations/Lisa/Shows", "Lisa").SetFormat(AudioFormat.wav).Play();
                } break;
            case 110: {
                    // Frame 110 takes its clip from the Cowy folder and plays it as aif under the
                    // same "Lisa" argument.
                    AudioEngine.Sound("Animations/Cowy/Hello", "Lisa").SetFormat(AudioFormat.aif).Play();
                } break;
            case 880: {
                    // Happy starts with looping on, at frame 880 as wav and again at 2504 as aif.
                    // Nothing in this method stops either loop.
                    AudioEngine.Sound("Animations/Lisa/Happy", "Lisa").Loop(true).SetFormat(AudioFormat.wav).Play();
                } break;
            case 1031: {
                    AudioEngine.Sound("Animations/Lisa/No", "Lisa").SetFormat(AudioFormat.wav).Play();
                } break;
            case 1220: {
                    AudioEngine.Sound("Animations/Lisa/OpenMouth", "Lisa").SetFormat(AudioFormat.aif).Play();
                } break;
            case 1232: {
                    AudioEngine.Sound("Animations/Lisa/Eat", "Lisa").SetFormat(AudioFormat.wav).Play();
                } break;
            case 1397: {
                    AudioEngine.Sound("Animations/Shared/Burp", "Lisa").SetFormat(AudioFormat.aif).Play();
                } break;
            case 384: {
                    AudioEngine.Sound("Animations/Lisa/Whistle", "Lisa").SetFormat(AudioFormat.wav).Play();
                } break;
            case 527: {
                    AudioEngine.Sound("Animations/Lisa/Hello", "Lisa").SetFormat(AudioFormat.wav).Play();
                } break;
            case 684: {
                    AudioEngine.Sound("Animations/Lisa/Disgusting", "Lisa").SetFormat(AudioFormat.wav).Play();
                } break;
            case 2504: {
                    AudioEngine.Sound("Animations/Lisa/Happy", "Lisa").Loop(true).SetFormat(AudioFormat.aif).Play();
                } break;
            case 829: {
                    AudioEngine.Sound("Animations/Lisa/Disgusting2", "Lisa").SetFormat(AudioFormat.wav).Play();
                } break;
        }
    }

}
}
