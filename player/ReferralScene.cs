// The start: builds the additive scene "Referral" as its scene file would (scene files are not available here).
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The invite-a-friend screen (ReferralController.Create loads it additively): the two canvases (no
	/// reward yet / reward running, with its days-left slider), the share buttons wired to the controller
	/// and the back button.
	/// </summary>
	public static class ReferralScene
	{
		public const string Name = "Referral";

		public static void Build()
		{
			GameObject root = new GameObject("Referral");
			root.SetActive(false);
			root.AddComponent<Canvas>();
			ReferralController controller = root.AddComponent<ReferralController>();
			ReferralComponents components = root.AddComponent<ReferralComponents>();
			ReferralShare share = root.AddComponent<ReferralShare>();
			controller.components = components;
			controller.share = share;
			share.controller = controller;

			GameObject noReward = Child(root, "No Reward");
			components.canvasNoRewarded = noReward.AddComponent<CanvasGroup>();
			components.buttonEmail = Child(noReward, "Email");
			Click(components.buttonEmail, controller.OnMailClick);
			components.buttonFacebook = Child(noReward, "Facebook");
			Click(components.buttonFacebook, controller.OnFacebookClick);
			components.buttonWhatsApp = Child(noReward, "WhatsApp");
			Click(components.buttonWhatsApp, controller.OnWhatsAppClick);
			components.buttonOther = Child(noReward, "Other");
			Click(components.buttonOther, controller.OnOtherClick);

			GameObject reward = Child(root, "Reward");
			components.canvasRewarded = reward.AddComponent<CanvasGroup>();
			components.daysLeftSlider = Child(reward, "Days Left").AddComponent<Slider>();
			components.sliderText = Label(reward, "Days Left Text", "");

			Click(Child(root, "Back"), controller.OnBackClick);
			root.SetActive(true);
		}
	}
}
