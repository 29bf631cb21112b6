// Stand-in for the common part of GAF's clip components (GAF.Core; the GAF plug-in is not available here).
using GAF.Assets;
using UnityEngine;

namespace GAF.Core
{
	/// <summary>
	/// A clip showing one frame of a GAF animation. Nothing is drawn here: the clip keeps its asset,
	/// settings and current frame. Frames are numbered from 0; framesCount and frameRate describe
	/// the timeline.
	/// </summary>
	public abstract class GAFBaseClip : MonoBehaviour
	{
		public bool usePlaceholder = true;
		public GAFClipSettings settings = new GAFClipSettings();

		/// <summary>Length of the timeline in frames (set by the prefab; asset contents are not available).</summary>
		public uint framesCount;
		/// <summary>Frames per second of the timeline.</summary>
		public float frameRate = 30f;
		[SerializeField] GAFAnimationAsset m_asset;
		[SerializeField] int m_timelineID;

		protected uint m_currentFrame;

		public GAFAnimationAsset asset
		{
			get { return m_asset; }
		}

		public void initialize(GAFAnimationAsset animationAsset, int timelineID)
		{
			m_asset = animationAsset;
			m_timelineID = timelineID;
			if (settings == null)
				settings = new GAFClipSettings();
		}

		/// <summary>Rebuilds the clip from its asset and settings, keeping the current frame.</summary>
		public void reload()
		{
			if (settings == null)
				settings = new GAFClipSettings();
			m_currentFrame = Clamp(m_currentFrame);
		}

		public uint getCurrentFrameNumber()
		{
			return m_currentFrame;
		}

		public uint getFramesCount()
		{
			return framesCount;
		}

		/// <summary>Keeps a frame inside the timeline when its length is known.</summary>
		protected uint Clamp(uint frame)
		{
			if (framesCount > 0 && frame >= framesCount)
				return framesCount - 1;
			return frame;
		}
	}
}
