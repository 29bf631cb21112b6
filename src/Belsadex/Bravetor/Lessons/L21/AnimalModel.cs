using Belsadex.Bravetor.Lessons.MH;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L21
{
    /// <summary>
    /// On each animal's prefab: its gender, the background colors of its kitchen, and how long the
    /// lesson waits on its ending before going back to the menu.
    /// </summary>
    public class AnimalModel : MonoBehaviour
    {
        public Gender Gender;

        public Color[] BackgroundColors;

        public float SecondsToWaitEnding;
    }
}
