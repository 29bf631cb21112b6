// Stand-in for Unity's UnityEngine.UI.LayoutRebuilder (engine not available here).
namespace UnityEngine.UI
{
	/// <summary>Runs the layout groups of a UI subtree now, or marks the enclosing group to run at its next LateUpdate.</summary>
	public class LayoutRebuilder
	{
		/// <summary>Lays out every active layout group at and below layoutRoot, parents before children.</summary>
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
			if (layoutRoot == null) return;
			foreach (LayoutGroup g in layoutRoot.GetComponentsInChildren<LayoutGroup>())
			{
				if (g.isActiveAndEnabled) g.SetLayoutNow();
			}
		}

		/// <summary>Marks the layout group on rect's parent (and on rect) to be laid out again.</summary>
		public static void MarkLayoutForRebuild(RectTransform rect)
		{
			if (rect == null) return;
			foreach (LayoutGroup g in rect.GetComponents<LayoutGroup>()) g.MarkDirty();
			Transform p = rect.parent;
			if (p != null)
			{
				foreach (LayoutGroup g in p.GetComponents<LayoutGroup>()) g.MarkDirty();
			}
		}
	}
}
