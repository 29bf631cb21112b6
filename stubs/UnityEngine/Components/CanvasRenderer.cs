// Stand-in for Unity's UnityEngine.CanvasRenderer (engine not available here).
namespace UnityEngine
{
	/// <summary>Per-element UI draw state: keeps the colour and alpha a Graphic's cross-fades set.</summary>
	public sealed class CanvasRenderer : Component
	{
		Color m_Color = Color.white;
		bool m_Cull;

		public Color GetColor() { return m_Color; }
		public void SetColor(Color color) { m_Color = color; }
		public float GetAlpha() { return m_Color.a; }
		public void SetAlpha(float alpha) { m_Color.a = alpha; }

		public bool cull { get { return m_Cull; } set { m_Cull = value; } }
	}
}
