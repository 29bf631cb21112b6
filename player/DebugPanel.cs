// The start: builds the debug panel of the first scene as its scene file would (scene files are not available here).
using UnityEngine;
using UnityEngine.UI;
using static Bravetor.Player.SceneKit;

namespace Bravetor.Player
{
	/// <summary>
	/// The debug panel that sits in the first scene (DebugMode keeps it only when AutomatizerData's
	/// showDebugMode is on, and destroys it otherwise): the "Debug" button that opens and closes it, the
	/// environment label, one tab per page and the pages with their buttons. Built after AutomatizerInit,
	/// whose settings DebugMode reads when it wakes.
	/// </summary>
	public static class DebugPanel
	{
		public static void Build()
		{
			GameObject root = new GameObject("DebugMode");
			root.SetActive(false);
			DebugMode mode = root.AddComponent<DebugMode>();
			mode.debugButton = Click(Child(root, "Debug"), delegate { });
			mode.environmentText = Label(root, "Environment", "");
			GameObject panel = Child(root, "Panel");
			mode.debugParent = panel.AddComponent<Canvas>();
			mode.debugParent.enabled = false;
			mode.debugFont = Resources.Load<Font>("Fonts/Debug");

			Tab(panel, "Localization Tab", DebugMode.Page.Localization);
			Tab(panel, "Profile Tab", DebugMode.Page.Profile);
			Tab(panel, "App Tab", DebugMode.Page.App);
			Tab(panel, "Test Tab", DebugMode.Page.Test);
			GameObject pages = Child(panel, "Pages");
			mode.pagesParent = pages.transform;

			GameObject localization = Page(pages, "Localization", DebugMode.Page.Localization);
			DebugLocalization language = localization.AddComponent<DebugLocalization>();
			language.isoCodeInput = Child(localization, "IsoCode").AddComponent<InputField>();
			Click(Child(localization, "Refresh Language"), language.OnRefreshLanguageClick);
			Click(Child(localization, "Change Language"), language.OnChangeLanguageClick);
			Click(Child(localization, "Draw Labels"), language.OnDrawLabelsClick);
			Click(Child(localization, "Clear Labels"), language.OnClearLabelsClick);

			GameObject profile = Page(pages, "Profile", DebugMode.Page.Profile);
			DebugProfile user = profile.AddComponent<DebugProfile>();
			user.ButtonSubscribed = Label(profile, "Subscribed", "").gameObject;
			Click(user.ButtonSubscribed, user.OnSubscribeClick);
			Click(Child(profile, "Logout"), user.OnLogoutClick);

			GameObject app = Page(pages, "App", DebugMode.Page.App);
			DebugApp appTools = app.AddComponent<DebugApp>();
			Click(Child(app, "Delete Player Data"), appTools.OnDeletePlayerData);
			Click(Child(app, "Show Console"), appTools.OnShowConsole);
			Click(Child(app, "Delete Downloads"), appTools.OnDeleteDownloads);

			GameObject test = Page(pages, "Test", DebugMode.Page.Test);
			DebugTest tools = test.AddComponent<DebugTest>();
			tools.generateRandomEmail = Child(test, "Random Email");
			Click(tools.generateRandomEmail, tools.OnRandomEmailGeneration);
			Click(Child(test, "Test Email"), tools.OnFillTestEmail);
			Click(Child(test, "Test Mode"), tools.ToggleTestMode);

			root.SetActive(true);
		}

		static void Tab(GameObject parent, string name, DebugMode.Page page)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<Button>();
			go.AddComponent<DebugButton>().page = page;
		}

		static GameObject Page(GameObject parent, string name, DebugMode.Page page)
		{
			GameObject go = Child(parent, name);
			DebugPage debugPage = go.AddComponent<DebugPage>();
			debugPage.page = page;
			debugPage.component = go;
			go.SetActive(false);
			return go;
		}
	}
}
