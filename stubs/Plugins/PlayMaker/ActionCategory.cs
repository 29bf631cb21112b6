// Stand-in for PlayMaker's HutongGames.PlayMaker.ActionCategory (the PlayMaker plug-in is not available here).
namespace HutongGames.PlayMaker
{
	/// <summary>Editor categories of actions.</summary>
	public enum ActionCategory
	{
		GameObject,
		Logic,
		Physics2D,
		ScriptControl,
		Time
	}
}
