// Stand-in for Unity's UnityEngine.UI.Text (engine not available here).
namespace UnityEngine.UI
{
	/// <summary>A UI label: keeps its text and font settings (nothing is laid out or drawn).</summary>
	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = "";
		[SerializeField] Font m_Font;
		[SerializeField] bool m_BestFit;
		[SerializeField] int m_MaxSize = 40;
		[SerializeField] HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;

		public virtual string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? "";
				if (m_Text == v) return;
				m_Text = v;
				SetVerticesDirty();
			}
		}

		public Font font { get { return m_Font; } set { m_Font = value; } }
		public bool resizeTextForBestFit { get { return m_BestFit; } set { m_BestFit = value; } }
		public int resizeTextMaxSize { get { return m_MaxSize; } set { m_MaxSize = value; } }
		public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; } }
	}
}
