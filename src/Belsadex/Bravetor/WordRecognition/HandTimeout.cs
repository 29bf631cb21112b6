/*
 * Blinks a hand object. It stays visible with its animator running for timeShowing seconds, then
 * hidden with the animator stopped for timeHidden seconds, and repeats; with the defaults, a full
 * cycle is 6 seconds. Enabling the component restarts the cycle in the visible phase, and
 * disabling it hides the hand.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;


namespace Belsadex.Bravetor.WordRecognition
{
    public class HandTimeout : MonoBehaviour {
        public float timeShowing = 2;
        public float timeHidden = 4;

        float _time;
        bool _showing = true;

        private Animator _animator;
        private Renderer _renderer;

        void Awake()
        {
            _animator = gameObject.GetComponent<Animator>();
            _renderer = gameObject.GetComponent<Renderer>();
        }
		
        void OnEnable(){
            _animator.enabled = true;
            _renderer.enabled = true;
            _showing = true;
            _time = 0;
        }

        void Update() {
            _time += Time.deltaTime;

            if (_showing) {
                if (_time >= timeShowing) {
                    // The timer is reset to 0, not reduced, so any frame overshoot is dropped and
                    // each phase lasts at least its full time.
                    _time = 0;
                    _renderer.enabled = false;
                    _animator.enabled = false;
                    _showing = false;
                }
            } else {
                if (_time >= timeHidden) {
                    _time = 0;
                    _renderer.enabled = true;
                    _animator.enabled = true;
                    _showing = true;
                }   
            }
        }

        void OnDisable(){
            _renderer.enabled = false;
            _animator.enabled = false;
            _showing = false;
        }
        /// <summary>
        /// Plays the clip named ManoChina with the bundle flag off.
        /// </summary>
        public void playHandSound()
        {
            AudioEngine.Sound("ManoChina", string.Empty, string.Empty).SetFromBundle(false).Play();
        }
    }
}
