/// <summary>
/// The kids-mode carousel of played activities, newest first (ActivityHistoryMgr's order): an
/// added activity goes to the front.
/// </summary>
public class KidsModeHistoryScroll : KidsModeActivitiesScroll
{
	public override void AddItem(ActivityInterface item)
	{
		InsertItem(0, item);
	}
}
