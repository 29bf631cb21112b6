/*
 * On click, plays secondary voice "61" through the shared HAS2Voices instance.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L13
{
    public class ForestSun : MonoBehaviour {

        void click()
        {
            HAS2Voices.instance.playSecondaryVoice("61", ".mp3", false);
        }
    }
}
