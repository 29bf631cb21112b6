/*
 * Plays the attached AudioSource on a repeating cycle. After each play ends, it waits a whole
 * number of seconds drawn from minTime up to but not including maxTime, then plays again. The
 * playing flag and timeAcum hold the cycle state. If playOnAwake is set, the first phase counts as
 * playing.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons 
{
    public class PlaySoundZone : MonoBehaviour {

        public bool random = false;

        // max and min time
        public int minTime;
        public int maxTime;

        // Use this for initialization
        void Start ()
        {
            // With random off, min and max are equal, so Random.Range returns minTime and the wait
            // is fixed.
            if (!random)
                maxTime = minTime;

            m_audio = GetComponent<AudioSource>();

            playing = m_audio.playOnAwake;
            timeAcum = 0f;

            if (!playing)
                timeWait = Random.Range(minTime, maxTime);
        }
	
        // Update is called once per frame
        void Update ()
        {
            timeAcum += Time.deltaTime;

            if (playing)
            {
                if (timeAcum > m_audio.time && !m_audio.isPlaying)
                {
                    playing = false;
                    timeWait = Random.Range(minTime, maxTime);
                    timeAcum = 0f;
                }
            }
            else
            {
                if (timeAcum >= timeWait)
                {
                    playing = true;
                    timeAcum = 0f;
                    m_audio.Play();
                }
            }
        }

        private AudioSource m_audio;

        private float timeWait, timeAcum, time;

        public bool playing;
    }
}
