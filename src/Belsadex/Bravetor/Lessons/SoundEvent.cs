using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons 
{
    /// <summary>
    /// Sound event.
    /// </summary>
    public class SoundEvent : MonoBehaviour
    {
        private Animator animator;
        private int stateHash;

        void Awake ()
        {
            animator = GetComponent<Animator> ();
            // Adds an AudioSource only when none exists, so one configured in the Inspector is
            // kept.
            if (GetComponent<AudioSource> () != null)
                return; // Th this component is already fill.
            gameObject.AddComponent<AudioSource> ();
        }

        /// <summary>
        /// When call directly or from an animator event system, play a sound with a string ref (including path).
        /// </summary>
        /// <param name="clipPath">Clip path.</param>
        private void playSoundString (string clipPath)
        {
            // With UtilSound present, the clip goes through it with eReduceVolume priority.
            // Otherwise it plays as a one-shot on this object's source. Both paths load clipPath
            // as ".aif".
            if (UtilSound.instance)
                UtilSound.instance.playSound (Util.loadClip (clipPath, ".aif"), SoundPriority.eReduceVolume, 1f);
            else
                GetComponent<AudioSource> ().PlayOneShot (Util.loadClip (clipPath, ".aif"));
        }

        /// <summary>
        /// When call directly or from an animator event system, play a sound with a string ref (including path).
        /// </summary>
        /// <param name="clipPath">Clip path.</param>
        private void playSoundStringInAnimation (string clipPath)
        {
            AudioEngine.Sound(clipPath, "animation",  string.Empty).SetFormat(AudioFormat.aif).Play ();
        }

        void Update ()
        {
            // A stateHash of 0 means no animator state is being tracked.
            if (stateHash == 0)
                return;
            // Nothing happens while layer 0 is still in the tracked state.
            if (stateHash == animator.GetCurrentAnimatorStateInfo (0).fullPathHash)
                return;
            if (!GetComponent<AudioSource> ().isPlaying)
                return;

            if (UtilSound.instance) {
                // Volume is set to 0.4 while UtilSound's own source is playing, and to 1
                // otherwise.
                GetComponent<AudioSource> ().volume = UtilSound.instance.GetComponent<AudioSource> ().isPlaying ? 0.4f : 1f;
            }
            GetComponent<AudioSource> ().Pause ();
            stateHash = 0;
        }

        void OnDisable ()
        {
            // Pausing rather than stopping keeps the source's playback position.
            GetComponent<AudioSource> ().Pause ();
        }
    }
}
