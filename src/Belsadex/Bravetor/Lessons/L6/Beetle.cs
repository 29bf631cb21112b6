/*
 * Moves the object around an iTween path through points, one lap every timeLap seconds, and turns
 * it toward its direction of travel. A click cuts the lap time to 13% of normal and the turning
 * time to 0.052, and Update then grows both back until the lap time reaches normal again.
 */
using UnityEngine;

using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.Lessons.L6
{
    public class Beetle : MonoBehaviour
    {
        private const float TIME_ROTATION = 0.4f;

        public Transform[] points;
        public float timeLap;

        float _timeRotation;
        /// <summary>
        /// Lap time captured in Start; timeLap differing from it means a click speed-up is still
        /// wearing off.
        /// </summary>
        float normalLapTime;
        float _time;
        Vector3 _lastPos;

        // Use this for initialization
        void Start()
        {
            _lastPos = Vector3.zero;
            normalLapTime = timeLap;
            _timeRotation = TIME_ROTATION;
        }

        // Update is called once per frame
        void Update()
        {
            if (timeLap != normalLapTime)
            {
                // Each frame multiplies the time by 1 + deltaTime/3, about ×1.4 per second, so
                // recovering from 0.13 of normal takes roughly 3 × ln(1/0.13) ≈ 6 seconds.
                timeLap *= 1 + Time.deltaTime / 3;
                _timeRotation *= 1 + Time.deltaTime / 3;
                if (timeLap > normalLapTime)
                {
                    timeLap = normalLapTime;
                    _timeRotation = TIME_ROTATION;
                }
            }

            // _time is the fraction of the current lap, wrapped back below 1.
            _time += Time.deltaTime / timeLap;

            if (_time > 1) _time--;

            Vector3 pos = iTween.PointOnPath(points, _time);

            this.transform.position = pos;

            // Heading is measured from the trailing point _lastPos, not from last frame's
            // position.
            float angle = getAngle(_lastPos, pos);
            transform.eulerAngles = new Vector3(0, 0, angle);

            // _lastPos moves deltaTime/_timeRotation of the way to pos each frame: at 60 fps with
            // 0.4, that is about 4%.
            float t = Time.deltaTime / _timeRotation;
            float invT = 1 - t;
            _lastPos.x = (_lastPos.x * invT) + (pos.x * t);
            _lastPos.y = (_lastPos.y * invT) + (pos.y * t);
        }

        void OnDrawGizmos()
        {
            iTween.DrawPathGizmos(points);
            for (int i = 0; i < this.points.Length; i++)
            {
                Gizmos.DrawSphere(points[i].position, 0.1f);
            }
        }

        /// <summary>
        /// Returns degrees from the positive x axis; Atan only covers −90 to 90, so 180 is added
        /// for leftward steps. E.g. from (0,0) to (−1,1), atan gives −45, and adding 180 gives 135.
        /// </summary>
        public static float getAngle(Vector2 from, Vector2 to)
        {

            float xTemp = to.x - from.x;
            float yTemp = to.y - from.y;
            float ang = Mathf.Atan(yTemp / xTemp) * 180 / Mathf.PI;

            if (xTemp < 0) ang += 180;

            return ang;
        }

        void click()
        {
            timeLap = normalLapTime * 0.13f;
            _timeRotation = 0.052f;
            AudioEngine.Sound("Game/beetle", "Beetle").SetFormat(AudioFormat.aif).Play();
            HAS2Voices.instance.playSecondaryVoice("115");
        }
    }
}
