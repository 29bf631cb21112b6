/*
 * Makes an object pulse in size: both axes bounce together between 0.36 and a per-instance
 * maximum, driven by time since the level loaded.
 */
using System;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L5 {
    public class BubbleAnimation : MonoBehaviour {
        private float random = 1f;

        private void Awake() {
            // Each bubble gets its own peak scale, between 0.36 and 1.
            random = UnityEngine.Random.Range(0.36f, 1f);
        }

        // Update is called once per frame
        void Update() {
            this.transform.localScale = new Vector2(PingPong(Time.timeSinceLevelLoad, 0.36f, random),
                                                    PingPong(Time.timeSinceLevelLoad, 0.36f, random));
        }

        private float PingPong(float aValue, float aMin, float aMax) {
            // Maps Mathf.PingPong into [aMin, aMax]; with a max of 0.86 the span is 0.5, and at t
            // = 0.7 the result is 0.3 + 0.36 = 0.66.
            return Mathf.PingPong(aValue, aMax - aMin) + aMin;
        }
    }
}
