// Stand-in for the InAppBrowser plug-in (not available here).
/// <summary>The in-app browser; only its display options are used.</summary>
public static class InAppBrowser
{
	/// <summary>How a page is shown: its title, or the URL as the title.</summary>
	public class DisplayOptions
	{
		public bool displayURLAsPageTitle = true;
		public string pageTitle;
	}
}
