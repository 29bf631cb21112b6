/*
 * Plays sounds tied to animation frames. Start fetches the letter asset bundle from the
 * WordRecognitionLauncher instance, and updateToFrameAnimator plays the matching entry's sound
 * from that bundle.
 */
using UnityEngine;
using System.Collections.Generic;
using Belsadex.Bravetor.Core.Audio;


public class WordAnimationAudio : MonoBehaviour {
    private AssetBundle _bundle;
    [System.Serializable]
    public class AnimationAudio {
        public int frame;
        public string path;
        public float volume;
		public bool loop;
        public AudioFormat format = AudioFormat.wav;
    }
    public List<AnimationAudio> animationAudios = new List<AnimationAudio>();

    void Start() {
        _bundle = Belsadex.Bravetor.WordRecognition.WordRecognitionLauncher.getInstance().LetterBundle;
    }

    public void updateToFrameAnimator(int frame)
    {
        for (int i = 0; i < animationAudios.Count; i++)
        {
            var sound =  animationAudios[i];
            if(frame == sound.frame)
            {
                AudioEngine.Sound(sound.path, sound.path, string.Empty).SetFromBundle(true).SetBundle(_bundle)
                    .SetFormat(sound.format).SetVolume(sound.volume).Loop(sound.loop).SetRelativePath(false).Play();
                // Only the first entry with this frame plays; later entries for the same frame are
                // skipped.
                break;
            }

        }
    }
}
