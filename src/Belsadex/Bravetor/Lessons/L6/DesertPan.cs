/*
 * Plays the pan sound as a wav clip when clicked.
 */
using UnityEngine;

using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L6
{
    public class DesertPan : MonoBehaviour
    {

        void click()
        {
            AudioEngine.Sound("Game/pan", "").SetFormat(AudioFormat.wav).Play();
        }
    }
}
