// Stand-in for GAF's GAF.Core.GAFBakedMovieClip (the GAF plug-in is not available here).
using UnityEngine;

namespace GAF.Core
{
	/// <summary>
	/// A GAF clip that plays itself: while playing it steps frameRate frames per second of game
	/// time through its sequence and loops back to the sequence start. It starts playing on Start
	/// when settings.playAutomatically is set.
	/// </summary>
	public class GAFBakedMovieClip : GAFBaseClip
	{
		uint m_sequenceStart;
		uint m_sequenceEnd = uint.MaxValue;
		bool m_playing;
		float m_frameTime;

		public void play()
		{
			m_playing = true;
		}

		public void gotoAndStop(uint frameNumber)
		{
			m_currentFrame = Clamp(frameNumber);
			m_frameTime = 0f;
			m_playing = false;
		}

		public void gotoAndPlay(uint frameNumber)
		{
			m_currentFrame = Clamp(frameNumber);
			m_frameTime = 0f;
			m_playing = true;
		}

		/// <summary>Makes the whole timeline the sequence; optionally goes to its first frame.</summary>
		public void setDefaultSequence(bool returnToFirstFrame)
		{
			m_sequenceStart = 0;
			m_sequenceEnd = uint.MaxValue;
			if (returnToFirstFrame)
			{
				m_currentFrame = 0;
				m_frameTime = 0f;
			}
		}

		void Start()
		{
			if (settings != null && settings.playAutomatically)
				m_playing = true;
		}

		void Update()
		{
			if (!m_playing || framesCount == 0 || frameRate <= 0f)
				return;
			m_frameTime += Time.deltaTime;
			float step = 1f / frameRate;
			uint last = m_sequenceEnd == uint.MaxValue ? framesCount - 1 : Clamp(m_sequenceEnd);
			while (m_frameTime >= step && m_playing)
			{
				m_frameTime -= step;
				if (m_currentFrame >= last)
					m_currentFrame = m_sequenceStart;
				else
					m_currentFrame++;
			}
		}
	}
}
