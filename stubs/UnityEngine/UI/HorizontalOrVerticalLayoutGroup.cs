// Stand-in for Unity's UnityEngine.UI.HorizontalOrVerticalLayoutGroup (engine not available here).
namespace UnityEngine.UI
{
	/// <summary>
	/// Lines children up along one axis with spacing. Children keep their own size unless the
	/// group controls it (then: preferred size plus a share of the spare room by flexibility);
	/// with force-expand, each child gets an equal share of the spare room as its cell.
	/// </summary>
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField] protected float m_Spacing;
		[SerializeField] protected bool m_ChildForceExpandWidth = true;
		[SerializeField] protected bool m_ChildForceExpandHeight = true;
		[SerializeField] protected bool m_ChildControlWidth = true;
		[SerializeField] protected bool m_ChildControlHeight = true;

		/// <summary>0 for a horizontal group, 1 for a vertical one.</summary>
		protected abstract int MainAxis { get; }

		void ChildSizes(RectTransform child, int axis, out float min, out float preferred, out float flexible)
		{
			bool control = axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
			bool expand = axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight;
			if (control)
			{
				GetLayoutSizes(child, axis, out min, out preferred, out flexible);
			}
			else
			{
				min = child.sizeDelta[axis];
				preferred = min;
				flexible = 0f;
			}
			if (expand) flexible = System.Math.Max(flexible, 1f);
		}

		public override float GetTotalPreferredSize(int axis)
		{
			float total = axis == 0 ? m_Padding.horizontal : m_Padding.vertical;
			var children = rectChildren;
			if (axis == MainAxis)
			{
				for (int i = 0; i < children.Count; i++)
				{
					float min, pref, flex;
					ChildSizes(children[i], axis, out min, out pref, out flex);
					total += pref + (i > 0 ? m_Spacing : 0f);
				}
				return total;
			}
			float max = 0f;
			foreach (RectTransform c in children)
			{
				float min, pref, flex;
				ChildSizes(c, axis, out min, out pref, out flex);
				max = System.Math.Max(max, pref);
			}
			return total + max;
		}

		float TotalFlexible(int axis)
		{
			float total = 0f;
			foreach (RectTransform c in rectChildren)
			{
				float min, pref, flex;
				ChildSizes(c, axis, out min, out pref, out flex);
				total += flex;
			}
			return total;
		}

		protected void SetChildrenAlongAxis(int axis)
		{
			float size = rectTransform.rect.size[axis];
			bool control = axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
			float alignment = GetAlignmentOnAxis(axis);
			var children = rectChildren;
			if (axis != MainAxis)
			{
				float inner = size - (axis == 0 ? m_Padding.horizontal : m_Padding.vertical);
				foreach (RectTransform child in children)
				{
					float min, pref, flex;
					ChildSizes(child, axis, out min, out pref, out flex);
					float required = Mathf.Clamp(inner, min, flex > 0f ? size : pref);
					float start = GetStartOffset(axis, required);
					if (control) SetChildAlongAxis(child, axis, start, required, true);
					else SetChildAlongAxis(child, axis, start + (required - child.sizeDelta[axis]) * alignment, 0f, false);
				}
				return;
			}
			float pos = axis == 0 ? m_Padding.left : m_Padding.top;
			float totalPreferred = GetTotalPreferredSize(axis);
			float surplus = size - totalPreferred;
			float flexMultiplier = 0f;
			if (surplus > 0f)
			{
				float totalFlex = TotalFlexible(axis);
				if (totalFlex == 0f) pos = GetStartOffset(axis, totalPreferred - (axis == 0 ? m_Padding.horizontal : m_Padding.vertical));
				else flexMultiplier = surplus / totalFlex;
			}
			foreach (RectTransform child in children)
			{
				float min, pref, flex;
				ChildSizes(child, axis, out min, out pref, out flex);
				float childSize = pref + flex * flexMultiplier;
				if (control) SetChildAlongAxis(child, axis, pos, childSize, true);
				else SetChildAlongAxis(child, axis, pos + (childSize - child.sizeDelta[axis]) * alignment, 0f, false);
				pos += childSize + m_Spacing;
			}
		}

		public override void SetLayoutHorizontal()
		{
			SetChildrenAlongAxis(0);
		}

		public override void SetLayoutVertical()
		{
			SetChildrenAlongAxis(1);
		}
	}
}
