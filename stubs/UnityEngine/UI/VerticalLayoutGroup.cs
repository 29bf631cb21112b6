// Stand-in for Unity's UnityEngine.UI.VerticalLayoutGroup (engine not available here).
namespace UnityEngine.UI
{
	/// <summary>Lines its children up from top to bottom.</summary>
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		protected override int MainAxis { get { return 1; } }
	}
}
