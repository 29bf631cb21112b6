using UnityEngine;

namespace Belsadex.Bravetor.Lessons
{
	/// <summary>
	/// Lets the child skip a lesson's intro: added while the intro plays, the first touch calls the
	/// function given to init, once, and the component removes itself.
	/// </summary>
	public class PassGameIntro : MonoBehaviour
	{
		private SimpleFunction _onPass;

		public void init(SimpleFunction onPass)
		{
			_onPass = onPass;
		}

		private void Update()
		{
			if (_onPass == null || !Input.GetMouseButtonDown(0))
			{
				return;
			}
			SimpleFunction onPass = _onPass;
			_onPass = null;
			Destroy(this);
			onPass();
		}
	}
}
