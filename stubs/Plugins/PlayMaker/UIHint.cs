// Stand-in for PlayMaker's HutongGames.PlayMaker.UIHint (the PlayMaker plug-in is not available here).
namespace HutongGames.PlayMaker
{
	/// <summary>How the editor shows a field.</summary>
	public enum UIHint
	{
		Variable,
		Tag
	}
}
