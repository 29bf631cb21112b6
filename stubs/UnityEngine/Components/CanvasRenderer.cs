// Stand-in for Unity's UnityEngine.CanvasRenderer (engine not available here).
namespace UnityEngine
{
	/// <summary>Per-element UI draw state: keeps the colour and alpha a Graphic's cross-fades set.</summary>
	public sealed class CanvasRenderer : Component
	{
		Color m_Color = Color.white;

		public Color GetColor() { return m_Color; }
		public void SetColor(Color color) { m_Color = color; }
		public void SetAlpha(float alpha) { m_Color.a = alpha; }
	}
}
