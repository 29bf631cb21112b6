// Stand-in for Unity's UnityEngine.UI.HorizontalLayoutGroup (engine not available here).
namespace UnityEngine.UI
{
	/// <summary>Lines its children up from left to right.</summary>
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		protected override int MainAxis { get { return 0; } }
	}
}
