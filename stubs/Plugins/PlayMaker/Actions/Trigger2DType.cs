// Stand-in for PlayMaker's HutongGames.PlayMaker.Actions.Trigger2DType (the PlayMaker plug-in is not available here).
namespace HutongGames.PlayMaker.Actions
{
	/// <summary>Which 2D trigger message an action waits for.</summary>
	public enum Trigger2DType
	{
		OnTriggerEnter2D
	}
}
