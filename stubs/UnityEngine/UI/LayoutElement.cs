// Stand-in for Unity's UnityEngine.UI.LayoutElement (engine not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>Sizes a layout group gives its object (a negative value means "not set"), or leaves it out of layout.</summary>
	public class LayoutElement : UIBehaviour
	{
		[SerializeField] bool m_IgnoreLayout;
		[SerializeField] float m_MinWidth = -1f;
		[SerializeField] float m_MinHeight = -1f;
		[SerializeField] float m_PreferredWidth = -1f;
		[SerializeField] float m_PreferredHeight = -1f;
		[SerializeField] float m_FlexibleWidth = -1f;
		[SerializeField] float m_FlexibleHeight = -1f;

		/// <summary>
		/// Each setter here marks layout dirty even when the value is unchanged, unlike Unity,
		/// which only does so on a change.
		/// </summary>
		public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; SetDirty(); } }
		public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; SetDirty(); } }
		public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; SetDirty(); } }
		public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; SetDirty(); } }
		public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; SetDirty(); } }
		public virtual float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; SetDirty(); } }
		public virtual float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; SetDirty(); } }

		void SetDirty()
		{
			// This only checks for a transform, so an inactive element still marks layout, unlike
			// Unity, which skips inactive elements.
			if (transform == null) return;
			LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform);
		}
	}
}
