/*
 * Runs a letter-tracing activity. Start reads the current activity, loads its asset bundles, reads
 * the letter data and hooks the word-recognition launcher's events. A coroutine then plays the
 * instruction voice and starts recognition once that voice has finished. When the launcher reports
 * the animation, the letter is marked complete and a loop repeats the explanation and phonema
 * voices. A finished trace plays a gift sound and particles, and Exit records completion, unhooks
 * the handlers and leaves the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Belsadex;
using Belsadex.Bravetor;
using Belsadex.Bravetor.WordRecognition;
using Belsadex.Bravetor.Core.Audio;

public class Traceable : MonoBehaviour {
	public ParticleSystem celebrationParticles;

	private GameObject m_handInstance;
	private GameObject m_wordRecognitionInstance;
	private WordRecognitionManager m_manager;

	private ActivityTraceable m_activity;
	private AssetBundle _normalBundle, _hdBundle, _sdBundle;
	private LetterData letterData;
	public Text wordLabel;
	/// <summary>
	/// Inspector-tunable settings for PlayPhonema: how many times the phonema plays per cycle, the
	/// pause after each full cycle, and the gap after each clip, all in seconds.
	/// </summary>
	public int total_times_phonema = 3;
	public float time_between_explanation=5f;
	public float time_between_voices=0.3f;
	private bool phonemaPlaying;
	private bool letterCompleted;
	private string voicesPath;

	
	/// <summary>
	/// Order matters: LoadBundle needs m_activity, and Setup reads data.asset from the normal
	/// bundle and sets voicesPath, which InitRecognition then uses.
	/// </summary>
	private void Start()
	{
		m_activity = (ActivityTraceable)AppController.GetInstance().CurrentActivity;	
		LoadBundle ();	
		Setup();
		StartCoroutine (InitRecognition ());	
		ChangeBackgroundColor();
		
		AppController.AddBack(Exit);
	}

	public void PlayWordSound(){
		AudioEngine.StopVoice ("Phrase");
		AudioSetup audioSetup = GetVoice(letterData.letterName).SetID("Word");
		// The word plays only when no voice with ID "Word" is active, so repeated taps don't
		// stack; any "Phrase" voice is stopped first either way.
		if (AudioEngine.GetVoice("Word") == null) {
			audioSetup.Play(false);
		}
	}
	
	private void ChangeBackgroundColor ()
	{
		Camera.main.backgroundColor = m_activity.ColorBackground;
	}

	private IEnumerator InitRecognition(){
		float duration = AudioEngine.Voice(voicesPath + "/instructions", string.Empty, string.Empty).SetRelativePath(false).SetFromBundle(true).SetBundle(_normalBundle).Play(false).GetLength();
		// Waits for the instruction clip's full length so recognition does not start while it is
		// still speaking.
		yield return new WaitForSeconds(duration);		
		WordRecognitionLauncher.getInstance().Initialize(m_activity.Letter, _normalBundle, new WordRecognitionManager.CallbackRecognitionTimeout(TimeOut));

		WordRecognitionLauncher.getInstance().SetBrushSize(m_activity.BrushSize);
		WordRecognitionLauncher.getInstance().GetWordRecognitionGameObject().GetComponent<WordRecognitionManager>().m_cameraMain.backgroundColor = m_activity.ColorBackground;		

		// The letter-name voice starts as recognition begins; its length is read but not waited
		// on.
		AudioEngine.Voice(voicesPath + "/" + letterData.letterName, string.Empty, string.Empty).SetRelativePath(false).SetFromBundle(true).SetBundle(_normalBundle).Play(false).GetLength();
		
		StartCoroutine(WordRecognitionLauncher.getInstance().startWordRecognition());
	}

	private void LoadBundle() {	
		_normalBundle = ResourcesMgr.instance.GetBundle(m_activity.Letter);
		_sdBundle = ResourcesMgr.instance.GetBundle(m_activity.Letter + "_sd");
		_hdBundle = ResourcesMgr.instance.GetBundle(m_activity.Letter + "_hd");
	}

	private void Setup () {
		LetterDataObject ld = _normalBundle.LoadAsset<LetterDataObject> ("data.asset");
		this.letterData = ld.letterData;

		// These are set on the shared AudioEngine instance, so later voices and sounds resolve
		// against this letter's bundle.
		AudioEngine.instance.bundlePathVoices = letterData.voicesPath + "/";
		AudioEngine.instance.bundleSounds = _normalBundle;

		// GetVoice appends "/" and a clip name to this, so each clip is looked up under a folder
		// named after the letter.
		this.voicesPath = Path.Combine(letterData.voicesPath, letterData.letterName);
	
		WordRecognitionLauncher.getInstance().OnLetterFinished += OnLetterFinished;
		WordRecognitionLauncher.getInstance().OnTraceFinished += OnTraceFinished;
		WordRecognitionLauncher.getInstance().OnStartAnimation += OnStartAnimation;

		SetLetterTranslation();
	}
	
	private void SetLetterTranslation()
	{
		if(!string.IsNullOrEmpty(m_activity.WordKey))
		{
			wordLabel.text = Localization.GetText (m_activity.WordKey);
		}	
	
		// When WordKey is empty, the label keeps its existing text but is still shown.
		wordLabel.enabled = true;
	}
	
	private AudioSetup GetVoice(string relativePath) {
		return AudioEngine.Voice(voicesPath + "/" + relativePath, string.Empty, string.Empty).SetRelativePath(false).SetFromBundle(true).SetBundle(_normalBundle);
	}
	
	/// <summary>
	/// Recognition timeout handler: it replays the instructions, pauses time_between_voices, then
	/// replays the letter name, waiting each clip's length.
	/// </summary>
	private IEnumerator TimeOut () {
		yield return new WaitForSeconds(GetVoice("instructions").Play(false).GetLength());
		yield return new WaitForSeconds(time_between_voices);
		yield return new WaitForSeconds(GetVoice(letterData.letterName).Play(false).GetLength());
	}
	
	public void OnBackPressed()
	{
		Exit();
	}
	
	public void Exit()
	{		
		// True only if OnStartAnimation ran before exit.
		ActivityRuntimeData.instance.completed = letterCompleted;
		
		// Unhooks the three handlers added in Setup, so the launcher stops calling this component
		// after exit.
		WordRecognitionLauncher.getInstance().OnLetterFinished -= OnLetterFinished;
		WordRecognitionLauncher.getInstance().OnTraceFinished -= OnTraceFinished;
		WordRecognitionLauncher.getInstance().OnStartAnimation -= OnStartAnimation;
		
		AppController.RemoveBack(Exit);
                
		AppController.GetInstance().ExitGame(true);
	}
	
	private void OnLetterFinished()
	{	
		Exit();
	}

	private void OnStartAnimation()
	{
		letterCompleted = true;
		StartCoroutine(PlayPhonema());
	}

	private void OnTraceFinished()
	{
		CelebrationEffects();
	}
	
	private IEnumerator PlayPhonema()
	{
		// The loop keeps running while this stays true, and it is assigned only here, from whether
		// the explanation clip exists.
		phonemaPlaying = GetVoice("explanation").IsValid();
		yield return new WaitForSeconds(time_between_voices);
		// With the defaults (3 plays, 0.3 s gaps, 5 s pause), a 2 s explanation and a 1 s phonema
		// give 2.3 + 3 × 1.3 + 5 = 11.2 s per cycle.
		while (phonemaPlaying) {
			float voiceDuration = GetVoice("explanation").Play(false).GetLength();
			yield return new WaitForSeconds(voiceDuration + time_between_voices);
			if(!phonemaPlaying)
				yield break;
			AudioSetup phonemaVoice = GetVoice("phonema");
			// If there is no phonema clip, each cycle is just the explanation followed by the
			// pause.
			if(phonemaVoice.IsValid()){
				for (int i = 0; i < total_times_phonema; i++) {
					float length = phonemaVoice.Play(false).GetLength ();
					yield return new WaitForSeconds (length + time_between_voices);
					if (!phonemaPlaying) { yield break; }
				}
			}
			yield return new WaitForSeconds (time_between_explanation);		
		}	
	}

	private void CelebrationEffects () {		
		AudioEngine.Sound("Home/Gift", "Gift", string.Empty).Play(true);
		
		celebrationParticles.Play();
	}	
}
