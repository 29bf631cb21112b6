// The start: builds the additive scene "ForParents" as its scene file would (scene files are not available here).
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The parents' area (ForParentsController.Open loads it additively): its canvas with one button per
	/// sub-screen wired to ForParentsActions, the Galrotro panel, the version label and the ReportsManager
	/// the reports button shows. The controller's object wakes last, once its fields are set.
	/// </summary>
	public static class ForParentsScene
	{
		public const string Name = "ForParents";

		public static void Build()
		{
			GameObject root = new GameObject("ForParents");
			root.SetActive(false);
			ForParentsController controller = root.AddComponent<ForParentsController>();
			ForParentsActions actions = root.AddComponent<ForParentsActions>();
			ForParentsComponents components = root.AddComponent<ForParentsComponents>();
			controller.actions = actions;
			controller.components = components;
			controller.view = root.AddComponent<ForParentsView>();
			components.canvasMain = root.AddComponent<Canvas>();

			components.profile = Button(root, "Student Profile", actions.OnClickStudentProfile);
			components.progress = Button(root, "Progress Reports", actions.OnClickProgressReports);
			components.offline = Button(root, "Offline Mode", actions.OnClickOfflineMode);
			components.learningGears = Button(root, "Learning Gears", actions.OnClickLearningGears);
			components.studyPlan = Button(root, "Study Plan", actions.OnClickStudyPlan);
			components.ourMethod = Button(root, "Our Method", actions.OnClickOurMethod);
			components.help = Button(root, "Help", actions.OnClickHelpSupport);
			components.rateUs = Button(root, "Rate Us", actions.OnClickRateUs);
			components.premium = Button(root, "Premium", actions.OnClickPremium);
			components.invite = Button(root, "Invite", actions.OnClickInviteFriend);
			components.printables = Button(root, "Printables", actions.OnClickPrintables);
			Button(root, "Live", actions.OnClickBravetorLive);
			Button(root, "Exit", actions.OnClickExit);
			components.galrotroManagement = Child(root, "Galrotro Management");
			Button(components.galrotroManagement, "Cancel Subscription", actions.OnClickGalrotroManagement);
			components.versionLabel = Label(root, "Version", "");
			components.reportsManager = Child(root, "Reports").AddComponent<ReportsManager>();
			root.SetActive(true);
		}

		static GameObject Button(GameObject parent, string name, UnityEngine.Events.UnityAction action)
		{
			GameObject go = Child(parent, name);
			Click(go, action);
			Label(go, "Text", name);
			return go;
		}
	}
}
