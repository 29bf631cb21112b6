/*
 * Plays the lesson's voice sequence for each step, G1 through FA1, and broadcasts a PlayMaker
 * event named after that step. SetActionSequence fills a step first. It reads the FsmArray named
 * after the step plus " Sequence" from the setup FSM and stores its AudioData items in that step's
 * Action. Each step override calls PlayAction, which queues the clips with timeBetweenClips
 * between them and plays them. It then returns how long the caller should wait: the sequence
 * length, or the Action's delay when no clips are stored.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using Belsadex.Bravetor.Core.Audio;
using UnityEngine;

public class PlayMakerLessonController : GameController
{
	public PlayMakerFSM lessonControllerSetupFSM;

	[System.Serializable]
	public class Action
    {
		public float delay;
		public PlayMakerFSM fsm;
		/// <summary>
		/// Not serialized, so it stays empty until SetActionSequence fills it, and PlayAction then
		/// uses the delay path.
		/// </summary>
		internal List<AudioData> sequence = new List<AudioData>();
    }

	public float timeBetweenClips = 0.5f;

	public Action G1Action;
    public Action G2Action;
    public Action G3Action;

    public Action E1Action;

    public Action B1Action;
    public Action B2Action;

    public Action CU1Action;

    public Action CO1Action;

    public Action FA1Action;

	public override void ExitGame()
    {
		_gameManager.Exit();
		AppController.GetInstance().ExitGame(true);
	}

	public void SetActionSequence(LessonAction actionName)
	{
		List<AudioData> sequence = new List<AudioData>();
		// For LessonAction.G1 this looks up "G1 Sequence".
		string arrayVariableName = actionName + " Sequence";
		FsmArray audioArray = lessonControllerSetupFSM.FsmVariables.GetFsmArray(arrayVariableName);

		for (int i = 0; i < audioArray.Length; i++)
        {
			// Each element must be an AudioData, or the cast throws.
			sequence.Add((AudioData)audioArray.Get(i));
		}

		switch (actionName)
		{
			case LessonAction.G1:
				G1Action.sequence = sequence;
				break;
			case LessonAction.G2:
				G2Action.sequence = sequence;
				break;
			case LessonAction.G3:
				G3Action.sequence = sequence;
				break;
			case LessonAction.E1:
				E1Action.sequence = sequence;
				break;
			case LessonAction.B1:
				B1Action.sequence = sequence;
				break;
			case LessonAction.B2:
				B2Action.sequence = sequence;
				break;
			case LessonAction.CU1:
				CU1Action.sequence = sequence;
				break;
			case LessonAction.CO1:
				CO1Action.sequence = sequence;
				break;
			case LessonAction.FA1:
				FA1Action.sequence = sequence;
				break;
			default:
				break;
		}
	}

	public override float G1()
	{
		return PlayAction(LessonAction.G1, G1Action);
	}

	public override float G2()
	{
		return PlayAction(LessonAction.G2, G2Action);
	}

	public override float G3()
	{
		return PlayAction(LessonAction.G3, G3Action);
	}

	public override float E1()
	{
		return PlayAction(LessonAction.E1, E1Action);
	}

	public override float B1()
	{
		return PlayAction(LessonAction.B1, B1Action);
	}

	public override float B2()
	{
		return PlayAction(LessonAction.B2, B2Action);
	}


	public override float CU1(int timesWrong)
	{
		return PlayAction(LessonAction.CU1, CU1Action);
	}

	public override float CO1(int timesRight)
	{
		return PlayAction(LessonAction.CO1, CO1Action);
	}

	public override float FA1(int timesWrong)
	{
		return PlayAction(LessonAction.FA1, FA1Action);
	}

    public void GetData(AudioData data)
    {
        Debug.Log(data.path);
    }
    private float PlayAction(LessonAction actionName, Action action)
    {
        // The sequence is named after the step and is created even when no clips follow.
        AudioSequence sequence = AudioEngine.VoiceSequence(actionName.ToString());

		if(action.sequence.Count > 0)
        {
            for (int i = 0; i < action.sequence.Count; i++)
            {
                AudioData audio = action.sequence[i];
                // format.ToString() passes the enum name, for example "aif" by default.
                AudioSetup audioSetup = new AudioSetup(audio.path, audio.id, audio.format.ToString(), audio.type)
                    .SetFromBundle(audio.assetBundle)
                    .ReduceVolume(audio.reduceVolume)
                    .SetVolume(audio.volume);

                // timeBetweenClips is passed with every clip, including the last.
                sequence.Add(audioSetup, timeBetweenClips);
            }

            sequence.Play();

            if (action != null)
                PlayMakerFSM.BroadcastEvent(FsmEvent.FindEvent(actionName.ToString()));

            // The caller waits the sequence length, and the step's delay is ignored.
            return sequence.GetLength();
        }
		else
        {
            PlayMakerFSM.BroadcastEvent(FsmEvent.FindEvent(actionName.ToString()));
            // With no clips, the step event still fires, and the caller waits delay seconds.
            return action.delay;
        }
	
	}
}
