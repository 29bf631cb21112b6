/*
 * Voice counterpart of the sound action. On entering the state it fills an unset id, volume,
 * reduce volume and bundle flag from the audio engine's defaults, then builds a voice through
 * AudioEngine.Voice with the chosen format, bundle flag and volumes. It plays the voice, stores
 * the value of GetLength and finishes. Unlike the sound action it sets no loop flag and defaults
 * to wav.
 */
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using Belsadex.Bravetor.Core.Audio;

namespace HutongGames.PlayMaker.Actions.Belsadex.Audio
{
    [ActionCategory("Audio Engine")]
    [Tooltip("Play Voice with Audio Engine")]
	public class PlayVoice : FsmStateAction
	{
        public FsmString path;
        public FsmString id;
        public AudioFormat format;
        public FsmBool assetBundle;
        public FsmFloat overrideVolume;
        public FsmFloat overrideReduceVolume;
        public FsmBool stopSameID;
        [UIHint(UIHint.Variable)]
        public FsmFloat storeLength;

        public override void Reset()
        {
            format = AudioFormat.wav;
            id = new FsmString() { UseVariable = true };
            overrideVolume = new FsmFloat() { UseVariable = true };
            overrideReduceVolume = new FsmFloat() { UseVariable = true };
            stopSameID = false;
            storeLength = null;
        }

        public override void OnEnter()
        {
            if (id.IsNone)
            {
                // Points id at the path variable itself, so an unset id means the voice is
                // identified by its path.
                id = path;
            }

            if (overrideVolume.IsNone)
            {
                overrideVolume.Value = AudioEngine.instance.defaultVoiceVolume;
                // Clearing UseVariable fixes the default as a constant, so this branch runs only
                // on the first entry.
                overrideVolume.UseVariable = false;
            }

            if (overrideReduceVolume.IsNone)
            {
                overrideReduceVolume.Value = AudioEngine.instance.defaultReduceVolume;
                overrideReduceVolume.UseVariable = false;
            }

            if (assetBundle.IsNone)
            {
                assetBundle.Value = AudioEngine.instance.defaultFromBundle;
                assetBundle.UseVariable = false;
            }

            storeLength.Value = AudioEngine.Voice(path.Value, id.Value)
                .SetFormat(format)
                .SetFromBundle(assetBundle.Value)
                .SetVolume(overrideVolume.Value)
                .ReduceVolume(overrideReduceVolume.Value)
                .Play(stopSameID.Value)
                .GetLength();
			Finish();
		}
	}
}
