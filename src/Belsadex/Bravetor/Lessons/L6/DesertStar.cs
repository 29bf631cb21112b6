/*
 * Runs a clickable shooting star. A click while the Animator is in Appear fires the animate
 * trigger, notifies controller and adds to a static count shared by all stars. Five seconds later,
 * Update fires the appear trigger again. Frames reported by the animation fade and turn the parent
 * and push the colour to every material.
 */
using UnityEngine;

using DG.Tweening;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L6
{
    public class DesertStar : MonoBehaviour
    {
        private const float TIME_APPEAR = 5f;

        public CountElements controller;

        static int numberOfStars;

        Color _color;
        MeshRenderer meshRenderer;
        Animator _animator;
        float _timeToAppear;

        void Awake()
        {
            _animator = this.GetComponent<Animator>();
            _color = Color.white;
            MeshFilter filter = this.GetComponent<MeshFilter>();
            // Copies the mesh so each star has its own instance.
            filter.mesh = Instantiate(filter.mesh) as Mesh;
            meshRenderer = this.GetComponent<MeshRenderer>();
        }

        void Start()
        {

        }

        void click()
        {
            // Clicks in any state other than Appear on layer 0 do nothing.
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsName("Appear")) return;

            _animator.SetTrigger("animate");
            _timeToAppear = TIME_APPEAR;

            controller.playVoice();
            numberOfStars++;
        }

        void Update()
        {
            // A value at or below 0 means no countdown is running; the trigger fires once, on the
            // frame the countdown crosses 0.
            if (_timeToAppear <= 0) return;

            _timeToAppear -= Time.deltaTime;

            if (_timeToAppear > 0) return;

            _animator.SetTrigger("appear");
        }

        void updateToFrameAnimator(int numFrame)
        {
            // Frames 1–9 fade in with alpha numFrame/9. From frame 10, the parent turns toward −90
            // degrees, reaching it at frame 45 since (45−9)/36 = 1. Alpha holds at 1 until frame
            // 30 and then falls to 0 at frame 45, e.g. frame 40 gives 5/15 ≈ 0.33.
            if (numFrame > 0 && numFrame <= 9)
            {
                _color.a = numFrame / 9.0f;
                this.transform.parent.eulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                if (numFrame == 10)
                {
                    AudioEngine.Sound("Game/shootingStar", "").SetFormat(AudioFormat.aif).Play();
                }
                float progress = (numFrame - 9.0f) / 36.0f;
                this.transform.parent.eulerAngles = new Vector3(0, 0, progress * -90);
                if (numFrame < 30)
                {
                    _color.a = 1;
                }
                else
                {
                    _color.a = (45 - numFrame) / 15.0f;
                }
            }

            foreach (Material material in meshRenderer.materials)
            {
                material.SetColor("_CustomColor", _color);
            }
        }

    }
}
