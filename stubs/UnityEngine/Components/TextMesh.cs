// Stand-in for Unity's UnityEngine.TextMesh (engine not available here).
namespace UnityEngine
{
	/// <summary>3D text component: keeps its text and colour.</summary>
	public class TextMesh : Component
	{
		[SerializeField] string m_Text = "";
		[SerializeField] Color m_Color = Color.white;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value; }
		}

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}
	}
}
