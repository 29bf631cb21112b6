using UnityEngine;

namespace Belsadex.Bravetor.Scripts.Scenes.GameScene.CustomLessonsUI.SI
{
	/// <summary>
	/// A help bubble that shows an icon: ShowHide shows it with the icon at the given scale for the
	/// given seconds, then hides it again.
	/// </summary>
	public class HelpBubble : MonoBehaviour
	{
		public SpriteRenderer balloon;
		public SpriteRenderer icon;

		public void ShowHide(Sprite sprite, Vector3 scale, float time)
		{
			icon.sprite = sprite;
			icon.transform.localScale = scale;
			show(true);
			CancelInvoke("hide");
			Invoke("hide", time);
		}

		private void hide()
		{
			show(false);
		}

		private void show(bool visible)
		{
			balloon.enabled = visible;
			icon.enabled = visible;
		}
	}
}
