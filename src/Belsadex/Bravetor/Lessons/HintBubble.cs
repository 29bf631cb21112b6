using UnityEngine;

namespace Belsadex.Bravetor.Lessons
{
	/// <summary>
	/// A hint bubble that shows the wanted element. Enabling it shows the bubble for TIME_SHOWN
	/// seconds, after which it hides and disables itself, so the next hint can enable it again.
	/// </summary>
	public class HintBubble : MonoBehaviour
	{
		private const float TIME_SHOWN = 3f;

		public SpriteRenderer balloon;
		public SpriteRenderer icon;

		private void Awake()
		{
			enabled = false;
		}

		private void OnEnable()
		{
			show(true);
			Invoke("hide", TIME_SHOWN);
		}

		private void OnDisable()
		{
			CancelInvoke("hide");
			show(false);
		}

		private void hide()
		{
			enabled = false;
		}

		private void show(bool visible)
		{
			balloon.enabled = visible;
			icon.enabled = visible;
		}

		/// <summary>
		/// Sets the wanted element's sprite and the balloon sprite, by its name in Resources.
		/// </summary>
		public void SetSprite(Sprite sprite, string balloonName)
		{
			icon.sprite = sprite;
			balloon.sprite = ResourcesMgr.instance.LoadFromResources<Sprite>(balloonName);
		}
	}
}
