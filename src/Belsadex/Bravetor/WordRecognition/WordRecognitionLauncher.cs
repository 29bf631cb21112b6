using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;


namespace Belsadex.Bravetor.WordRecognition
{
    /// <summary>
    /// Runs word recognition for one letter: the child traces it (OnTraceFinished), then its animation
    /// shows (OnStartAnimation) and the child touches it until it ends (OnLetterFinished). The hint
    /// hand and the Next button are switched from the animation.
    /// </summary>
    public class WordRecognitionLauncher : MonoBehaviour {
        static WordRecognitionLauncher _instance;

        public GameObject wordRecognition;
        public GameObject hand;
        public Button buttonNext;

        public event Action OnLetterFinished;
        public event Action OnTraceFinished;
        public event Action OnStartAnimation;

        AssetBundle _letterBundle;

        public AssetBundle LetterBundle {
            get { return _letterBundle; }
        }

        public static WordRecognitionLauncher getInstance() {
            if (_instance == null)
                _instance = FindObjectOfType<WordRecognitionLauncher>();
            return _instance;
        }

        WordRecognitionManager Manager {
            get { return wordRecognition.GetComponent<WordRecognitionManager>(); }
        }

        public void Initialize(string letter, AssetBundle letterBundle, WordRecognitionManager.CallbackRecognitionTimeout callbackTimeout) {
            _letterBundle = letterBundle;
            Manager.onTimeout = callbackTimeout;
        }

        public void SetBrushSize(float size) {
            Manager.brushSize = size;
        }

        public GameObject GetWordRecognitionGameObject() {
            return wordRecognition;
        }

        /// <summary>
        /// Waits for the trace, then shows the letter animation.
        /// </summary>
        public IEnumerator startWordRecognition() {
            buttonNext.interactable = false;
            Manager.StartTracing();
            while (!Manager.Traced)
                yield return null;
            if (OnTraceFinished != null)
                OnTraceFinished();
            Manager.m_animation.SetActive(true);
            if (OnStartAnimation != null)
                OnStartAnimation();
        }

        public void showHand(bool show) {
            hand.SetActive(show);
        }

        public void enableButtonNext() {
            buttonNext.interactable = true;
        }

        public void endAnimation() {
            if (OnLetterFinished != null)
                OnLetterFinished();
        }
    }
}
