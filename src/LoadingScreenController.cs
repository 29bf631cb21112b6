/*
 * Shows a loading screen while the current activity's bundles download and its scene loads. Start
 * resolves the activity first, because the level badge, word list, icons and voices all read it,
 * and then starts a looping piece animation and music. WaitForDownload polls the download batch
 * and loads the bundles. OnCompleteBundlesLoad then starts PlayLoadedScene, which holds the loaded
 * scene back until the screen has been visible for about two seconds. Async icon callbacks check
 * m_destroyed so they stop touching the UI once the screen is gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;
using SVGImporter;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingScreenController : MonoBehaviour {

	/// <summary>
	/// Set in Start, so it points at the most recently started loading screen.
	/// </summary>
	public static LoadingScreenController instance;

	[HideInInspector]
	public LoadingScreenComponents components;

	public float wordVoiceDelay = 0.5f;

	private ActivityWithBundle currentActivity;

	private List<DownloadableObject> voices = new List<DownloadableObject>();
	public bool lessonLoadCompleted = false;
	private AsyncOperation sceneLoadOperation;
	private bool m_destroyed = false;

	/// <summary>
	/// Seconds since this screen appeared. Update adds to it, and PlayLoadedScene reads it.
	/// </summary>
	private float timePassed = 0;

	private Color pieceColor = Color.white;
	
	private float animationDuration = 2f;
	private float animationDelay = 0.156f;

	void Start ()
	{
		AppController.GetInstance().HideHomeMode ();
		AppController.SetInputBlocked (true);

		//Ocultar el botón de atrás del home si el home está activo
		UIMgr.GetInstance().GetController<IHome>().ShowButtonAnimation(0f, 0f);

		// Must run first, because it sets currentActivity, which the later setup calls read.
		LoadMinigame ();
		ResetAnimation ();
		StartCoroutine (Animation());
		SetInstance ();
		StopAudio ();
		SetAudio ();
		SetLevel ();
		SetWords ();
		LoadVoices ();
		SetActivityGraphics ();
	}

	void Update() {
		timePassed += Time.deltaTime;
	}
	
    void OnDestroy()
    {
		m_destroyed = true;
    }

	void ResetAnimation ()
	{
		for (int i = 0; i < components.animationPieces.Length; i++) {
			components.animationPieces[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
			components.animationPieces[i].transform.localScale = Vector3.zero;
		}
	}
	
	IEnumerator Animation ()
	{
		// Checked on each pass, so deactivating the animation object ends the loop at its next
		// restart.
		if (!components.animation.activeInHierarchy)
			yield break;

		for (int i = 0; i < components.animationPieces.Length; i++) {
			var rt = components.animationPieces[i].GetComponent<Image>();
			// Each piece restarts opaque and full size, then fades and shrinks over
			// animationDuration, and the pieces start animationDelay apart. With 10 pieces a pass
			// takes 1.56 s, so the next pass begins while the last tweens are still running.
			pieceColor.a = 1f;
			rt.DOColor(new Color(1f, 1f, 1f, 0f), animationDuration).ChangeStartValue(pieceColor);
			rt.transform.DOScale(Vector3.zero, animationDuration).ChangeStartValue(new Vector3(1f, 1f, 1f));
			yield return new WaitForSeconds(animationDelay);
		}
		// Restarts itself, so the animation repeats for as long as this component keeps running
		// coroutines.
		StartCoroutine (Animation());
	}

	void StopAudio ()
	{
		AudioEngine.StopAll ();
	}

	void SetAudio ()
	{
		AudioEngine.Sound ("OnBoarding/Music").SetVolume (80).ReduceVolume (80).SetFromBundle(false).Loop (true).Play (false);
	}

	void SetInstance ()
	{
		instance = this;
	}

	void SetActivityGraphics ()
	{
		// The callback may arrive after this screen is destroyed, and m_destroyed stops it from
		// writing to the UI; the downloaded object is disposed once the sprite has been made.
		ResourcesMgr.instance.LoadFromURL(currentActivity._categoryManager._topicManager.IconURL, DownloaderMgr.TypeResource.IMAGE, (obj) => {
			if (obj != null && !m_destroyed)
			{
				Texture2D texture = obj.GetTexture2D();
				if(texture != null)
				{
					Sprite sprite = Sprite.Create(texture, new Rect(0, 0, (float)texture.width, (float)texture.height), new Vector2(0.5f,0.5f));
					components.activityIcon.sprite = sprite;
					components.activityIcon.color = Color.white;

					texture = null;
					obj.Dispose();
				}
			}
		});

		Color mainColor = currentActivity._categoryManager._topicManager.PrimaryColor;
		Color secondaryColor = currentActivity._categoryManager._topicManager.SecondaryColor;

		components.background.color = secondaryColor;
		components.activityName.text = currentActivity.DisplayName;
	}

	void SetLevel ()
	{
		string topic = currentActivity.GetTopicName ();

		int currentLevel = RalrezoManager.GetInstance().user.getCurrentChild().GetLevelForTopic (topic);

		// A negative level falls back to 3. The level picks both the Level{n} gear asset and the
		// entry in colors, which has indices 0 to 6 with index 0 empty. Level 2, for example,
		// loads Interface/LoadingScreen/Gears/Level2 and uses colors[2].
		if (currentLevel < 0) {
			currentLevel = 3;
		}

		components.level.text = currentLevel.ToString ();
		Color color = Color.white;
		string[] colors = {string.Empty,"#ff7aff","#8f6cff","#00a9ff","#00e000","#ffba00","#ff4840"};

		components.levelBackground.vectorGraphics = ResourcesMgr.instance.LoadFromResources<SVGAsset>(string.Format("Interface/LoadingScreen/Gears/Level{0}", currentLevel));

		ColorUtility.TryParseHtmlString (colors[currentLevel],out color);
		components.level.color = color;
	}

	void SetWords ()
	{
		for (int i = 0; i < currentActivity.WaitingScreenWords.Length; i++) {
			GameObject obj = GameObject.Instantiate (Resources.Load<GameObject>("Interface/LoadingScreen/Word"));
			LoadingScreenElement element = obj.GetComponent<LoadingScreenElement> ();
			element.text.text = Localization.GetText(currentActivity.WaitingScreenWords[i]);

			// Odd indices go to the left grid and even ones to the right, so words 0, 1 and 2 land
			// right, left and right.
			if (IsOdd (i)) {
				element.transform.SetParent(components.leftGrid, false);
			}else{
				element.transform.SetParent (components.rightGrid, false);
			}
			SetWordIcon (i, element);
		}
	}

	void SetWordIcon (int index, LoadingScreenElement element)
	{
		// Words beyond the end of the icon list get no downloaded icon.
		if (index < currentActivity.WaitingScreenIcons.Length) {
			ResourcesMgr.instance.LoadFromURL(currentActivity.WaitingScreenIcons[index], DownloaderMgr.TypeResource.IMAGE, (obj) => {
				if (obj != null && !m_destroyed) {
					Texture2D texture = obj.GetTexture2D();
					if (texture != null) {
						Sprite sprite = Sprite.Create(texture, new Rect(0, 0, (float)texture.width, (float)texture.height), new Vector2(0.5f,0.5f));

						if (sprite!=null && element!=null) {
							element.icon.sprite = sprite;
						}
						texture = null;
						obj.Dispose();
					}
				}
			});
		}
	}

	void LoadVoices ()
	{
		// All voice downloads start at once, and PlayVoices waits for every one of them before
		// playing any.
		for (int i = 0; i < currentActivity.WaitingScreenSounds.Length; i++) {
			voices.Add(ResourcesMgr.instance.LoadFromURL(currentActivity.WaitingScreenSounds[i], DownloaderMgr.TypeResource.SOUND));
		}
		StartCoroutine (PlayVoices ());
	}
	
	public void GoBack ()
	{
		AppController.GetInstance().ExitGame(true);
	}

	/// <summary>
	/// Tests for != 0 so that negative odd numbers, where % gives -1, also count as odd.
	/// </summary>
	public static bool IsOdd(int value)
	{
		return value % 2 != 0;
	}

	void LoadMinigame ()
	{
		lessonLoadCompleted = false;
		// A failed cast or download is only logged, and WaitForDownload is started either way.
		try{
			currentActivity = AppController.GetInstance().CurrentActivity as ActivityWithBundle;
			currentActivity.Download();
		}
		catch{
			DebugSystem.LogError("LoadingScreenMinigame.LoadMinigame", string.Format("Current activity is not a minigame {0}", currentActivity != null ? currentActivity.Name : string.Empty));
		}
		StartCoroutine (WaitForDownload ());
	}

	void OnCompleteBundlesLoad(bool success)
	{
		if (success)
		{
			// The lesson's voices and sounds are played through AudioEngine from its bundles.
			AudioEngine.instance.bundleVoices = ResourcesMgr.instance.GetBundle(Belsadex.Bravetor.Model.Bundle.Type.voices);
			AudioEngine.instance.bundleSounds = ResourcesMgr.instance.GetBundle(Belsadex.Bravetor.Model.Bundle.Type.sounds);
			AudioEngine.instance.defaultFromBundle = true;
			// The flag is set just before the scene load starts.
			lessonLoadCompleted = true;
			StartCoroutine(PlayLoadedScene());
		}
		else
		{
			DebugSystem.LogError("LoadingScreenMinigame.OnCompleteBundlesLoad", string.Format("Minigame loading error"));
			AppController.GetInstance().ExitGame(true);
		}
    }

	public IEnumerator PlayLoadedScene()
	{
		sceneLoadOperation = SceneManager.LoadSceneAsync(currentActivity.SceneName);
		// Holds the loaded scene back so it cannot replace this screen before the wait below ends.
		sceneLoadOperation.allowSceneActivation = false;

		// When the bundles are ready within 2 seconds, a full extra 2 seconds are waited rather
		// than the remainder. Bundles ready at 0.8 s activate the scene at about 2.8 s, while
		// bundles ready at 3 s cause no wait.
		if(timePassed <= 2f)
		{
			timePassed = 0;
			yield return new WaitForSeconds(2f); //no incluir en el tiempo de espera de carga
		}
		
		AudioEngine.StopAll ();

		AppController.SetInputBlocked(false);
		sceneLoadOperation.allowSceneActivation = true;

		//Mostrar el botón de atrás del home si el home está activo
		UIMgr.GetInstance().GetController<IHome>().ShowButtonAnimation(1f, 0f);
	}

	IEnumerator PlayVoices ()
	{
		// Voices play one after another, each followed by a wait of its clip length plus
		// wordVoiceDelay; an invalid voice costs a single frame.
		if (voices!=null && voices.Count > 0) {
			//wait for voices to downloaded
			while (!AreAllVoicesDownloaded()) {
				yield return null;
			}

			for (int i = 0; i < voices.Count; i++) {
				AudioClip clip = voices[i].GetAudioClip();
				AudioSetup voice = AudioEngine.Voice(clip.name, "Topics", "MP3").SetClip(clip);
				if (voice.IsValid()) {
					yield return new WaitForSeconds (voice.Play (false).GetLength () + wordVoiceDelay);
				} else {
					yield return null;
				}
			}
		} else {
			yield return null;
		}
	}

	IEnumerator WaitForDownload ()
	{
		ResourcesMgr.BatchObject batch = currentActivity.GetBatch();

		// Polls once per frame until the batch reports done. A canceled batch exits the game;
		// otherwise the bundles load and OnCompleteBundlesLoad takes over.
		while (!batch.IsDone()) {
			yield return new WaitForEndOfFrame();
		}

		if (batch.IsCanceled ()) {
			DebugSystem.LogError("LoadingScreenMinigame.WaitForDownload", string.Format("Download was canceled"));
			AppController.GetInstance().ExitGame(true);
		}
		else {
			ResourcesMgr.instance.LoadBundles(currentActivity.Bundles, new ResourcesMgr.LoadingBundles_End(OnCompleteBundlesLoad));
		}
	}
	
	/// <summary>
	/// With no voices the list is empty, and TrueForAll returns true.
	/// </summary>
	bool AreAllVoicesDownloaded ()
	{
		return voices.TrueForAll ((obj) => obj.IsDone);
	}
}
