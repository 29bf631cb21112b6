/*
 * Stops audio in the engine on state entry, then finishes: audio matching id, and optionally all
 * sounds, the sequence and all voices, each by its own flag.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using Belsadex.Bravetor.Core.Audio;

namespace HutongGames.PlayMaker.Actions.Belsadex.Audio
{
	[ActionCategory("Audio Engine")]
	[Tooltip("Stop audio of Audio Engine")]
	public class Stop : FsmStateAction
	{
		public FsmString id;
        public FsmBool stopSounds;
        public FsmBool stopVoices;
        public FsmBool stopSequence;

        public override void Reset()
        {
            id = new FsmString() { UseVariable = true };
            stopSounds = false;
            stopVoices = false;
        }

        public override void OnEnter()
		{
            // Runs when id is unset or holds text, so an empty id string skips the per-id stop;
            // the same id goes to both the sound and the voice stop calls.
            if (id.IsNone || !String.IsNullOrEmpty(id.Value))
            {
                AudioEngine.StopSound(id.Value);
                AudioEngine.StopVoice(id.Value);
            }
            if (stopSounds.Value)
            {
                AudioEngine.StopAllSounds();
            }
            if (stopSequence.Value)
            {
                AudioEngine.StopSequence();
            }
            if (stopVoices.Value)
            {
                AudioEngine.StopAllVoices(0);
            }
			Finish();
		}
	}
}
