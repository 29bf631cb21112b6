// The start: builds the experiment's home scene as its scene file would (scene files are not available here).
namespace Bravetor.Player
{
	/// <summary>
	/// "HomeExperiment" (AppController.LoadHomeScene in educators mode when the user is in the
	/// "ScrollAtRight" experiment): the educators home, the same controller and objects.
	/// </summary>
	public static class HomeExperimentScene
	{
		public const string Name = "HomeExperiment";

		public static void Build()
		{
			EducatorsModeScene.BuildHome(Name);
		}
	}
}
