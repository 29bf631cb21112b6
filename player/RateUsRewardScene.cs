// The start: builds the additive scene "RateUsReward" as its scene file would (scene files are not available here).
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The rate-us-for-a-reward popup (RateUsRewardController.Create loads it additively): the first page
	/// with five stars, the review field, Send and Back; the second page (store: OK / No) and the thanks page.
	/// </summary>
	public static class RateUsRewardScene
	{
		public const string Name = "RateUsReward";

		public static void Build()
		{
			GameObject root = new GameObject("RateUsReward");
			root.SetActive(false);
			root.AddComponent<Canvas>();
			RateUsRewardController controller = root.AddComponent<RateUsRewardController>();

			GameObject first = Child(root, "FirstPage");
			controller.firstPageCanvas = first.AddComponent<CanvasGroup>();
			controller.starsTop = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				int index = i;
				GameObject star = Child(first, "Star" + (i + 1));
				Click(star, delegate { controller.ON_CLICK_SCREEN_1_STAR(index); });
				controller.starsTop[i] = Child(star, "Lit");
				controller.starsTop[i].SetActive(false);
			}
			controller.reviewInput = Child(first, "Review").AddComponent<InputField>();
			Click(Child(first, "Send"), controller.ON_CLICK_SCREEN_1_SEND);
			Click(Child(first, "Back"), controller.ON_CLICK_SCREEN_1_BACK);

			GameObject second = Child(root, "StorePage");
			controller.secondPageCanvas = second.AddComponent<CanvasGroup>();
			Click(Child(second, "OK"), controller.ON_CLICK_SCREEN_2_OK);
			Click(Child(second, "No"), controller.ON_CLICK_SCREEN_2_NO);

			GameObject thanks = Child(root, "ThanksPage");
			controller.thanksPageCanvas = thanks.AddComponent<CanvasGroup>();
			controller.thanksPageCanvas.alpha = 0f;
			Click(Child(thanks, "OK"), controller.ON_CLICK_THANKS_OK);
			root.SetActive(true);
		}
	}
}
