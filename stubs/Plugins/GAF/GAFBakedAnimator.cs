// Stand-in for GAF's GAF.Core.GAFBakedAnimator (the GAF plug-in is not available here).
namespace GAF.Core
{
	/// <summary>A GAF clip whose frame is set from outside (by an Animator's events), not by its own clock.</summary>
	public class GAFBakedAnimator : GAFBaseClip
	{
		public void updateToFrameAnimator(int frameNumber)
		{
			m_currentFrame = Clamp(frameNumber < 0 ? 0u : (uint)frameNumber);
		}
	}
}
