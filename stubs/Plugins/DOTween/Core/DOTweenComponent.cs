// Stand-in part of DOTween (namespace DG.Tweening.Core; the DOTween plug-in is not available here).
using UnityEngine;

namespace DG.Tweening.Core
{
	/// <summary>The hidden component whose engine updates advance every tween by the frame's game time.</summary>
	internal sealed class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			TweenManager.Update(UpdateType.Normal, Time.deltaTime);
		}

		void LateUpdate()
		{
			TweenManager.Update(UpdateType.Late, Time.deltaTime);
		}

		void OnDestroy()
		{
			TweenManager.OnDriverDestroyed(this);
		}
	}
}
