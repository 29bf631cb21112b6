/*
 * Plays one sound clip through the audio engine when its state is entered, then finishes at once.
 * Any of id, volume, reduce volume and bundle flag left unset is first filled in from the engine's
 * defaults. The clip is then set up by a builder chain started from AudioEngine.Sound, played, and
 * the value of GetLength is written to storeLenght.
 */
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using Belsadex.Bravetor.Core.Audio;

namespace HutongGames.PlayMaker.Actions.Belsadex.Audio
{
    [ActionCategory("Audio Engine")]
    [Tooltip("Play Voice with Audio Engine")]
    public class PlaySound : FsmStateAction
    {
        public FsmString path;
        public FsmString id;
        public AudioFormat format;
        public FsmBool assetBundle;
        public FsmBool loop;
        public FsmFloat overrideVolume;
        public FsmFloat overrideReduceVolume;
        public FsmBool stopSameID;
        [UIHint(UIHint.Variable)]
        public FsmFloat storeLenght;

        /// <summary>
        /// Volume, reduce volume and bundle flag start as unset variables so that OnEnter falls
        /// back to the engine defaults for them.
        /// </summary>
        public override void Reset()
        {
            format = AudioFormat.mp3;
            id = new FsmString() { UseVariable = true };
            overrideVolume = new FsmFloat() { UseVariable = true };
            overrideReduceVolume = new FsmFloat() { UseVariable = true };
            assetBundle = new FsmBool() { UseVariable = true };
            loop = false;
            stopSameID = false;
            storeLenght = null;
        }

        public override void OnEnter()
        {
            if (id.IsNone)
            {
                // Assigns the path variable object itself, so from then on the id field is that
                // variable and the sound is keyed by its path.
                id = path;
            }

            if (overrideVolume.IsNone)
            {
                overrideVolume.Value = AudioEngine.instance.defaultVoiceVolume;
                // Turning off UseVariable keeps the default as a constant value, so the field is
                // no longer None and this branch is skipped on later entries.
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


            storeLenght.Value = AudioEngine.Sound(path.Value, id.Value)
                .SetFormat(format)
                .Loop(loop.Value)
                .SetFromBundle(assetBundle.Value)
                .SetVolume(overrideVolume.Value)
                .ReduceVolume(overrideReduceVolume.Value)
                .Play(stopSameID.Value)
                .GetLength();
            Finish();
        }
    }
}
