/*
 * Builds an AudioData asset in memory from the action's fields when the state is entered, appends
 * it to a PlayMaker array, then finishes. An unset volume, reduce volume or bundle flag takes the
 * audio engine's default, and the volume default is chosen by the audio category.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Belsadex.Bravetor.Core.Audio;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Audio Engine")]
	[Tooltip("Get the value of a Game Object Variable from another FSM.")]
	public class CreateAudioData : FsmStateAction
	{
        public FsmString path;
        public FsmString id;
		public AudioFormat format = AudioFormat.aif;
        public FsmInt priority;
        public FsmBool loop;
        public FsmFloat volume;
        public FsmFloat reduceVolume;
        public AudioCategory type;
        public FsmBool assetBundle;
        [UIHint(UIHint.Variable)]
		public FsmArray storeArray;

        FsmObject audioDataObject;

        GameObject goLastFrame;
		PlayMakerFSM fsm;

		/// <summary>
		/// Path and priority become plain empty values, while volume, reduce volume and bundle flag
		/// start unset so that the engine defaults apply.
		/// </summary>
		public override void Reset ()
		{
			type = AudioCategory.sound;
            path = new FsmString();
            priority = new FsmInt();
            volume = new FsmFloat() { UseVariable = true };
            reduceVolume = new FsmFloat() { UseVariable = true };
            assetBundle = new FsmBool() { UseVariable = true };
        }
		
		public override void OnEnter ()
		{
			CreateObject();

			Finish();
		}


		void CreateObject()
		{
            AudioData newAudioData = ScriptableObject.CreateInstance<AudioData>();

            newAudioData.path = this.path.Value;
            newAudioData.id = this.id.Value;
            newAudioData.priority = this.priority.Value;
            newAudioData.loop = this.loop.Value;
            // Only an unset volume is filled, from the sound default or the voice default; any
            // other category leaves the asset's volume as created.
            if (this.volume.IsNone)
            {
                if (type == AudioCategory.sound)
                {
                    newAudioData.volume = AudioEngine.instance.defaultSoundVolume;
                }
                else if (type == AudioCategory.voice)
                {
                    newAudioData.volume = AudioEngine.instance.defaultVoiceVolume;
                }
            }
            if (this.reduceVolume.IsNone)
            {
                newAudioData.reduceVolume = AudioEngine.instance.defaultReduceVolume;
            }
            if (this.assetBundle.IsNone)
            {
                this.assetBundle.Value = AudioEngine.instance.defaultFromBundle;
                // Making the flag a constant keeps the default on the action, so later entries
                // skip this branch.
                this.assetBundle.UseVariable = false;
            }
            newAudioData.type = type;
            newAudioData.format = format;
            newAudioData.assetBundle = assetBundle.Value;

            audioDataObject = new FsmObject();
            audioDataObject.Value = newAudioData;


			if (!storeArray.IsNone)
			{
				// Grows the array by one and writes the new asset into the last slot; for example,
				// a length of 2 becomes 3 and index 2 gets the asset.
				storeArray.Resize(storeArray.Length + 1);
                storeArray.Set(storeArray.Length-1, audioDataObject.Value);
			}
		}
	}
}
