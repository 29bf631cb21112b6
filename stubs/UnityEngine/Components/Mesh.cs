// Stand-in for Unity's UnityEngine.Mesh (engine not available here).
namespace UnityEngine
{
	/// <summary>Mesh asset: only its bounds are kept (no geometry is loaded here).</summary>
	public sealed class Mesh : Object
	{
		Bounds m_Bounds;

		public Bounds bounds
		{
			get { return m_Bounds; }
			set { m_Bounds = value; }
		}
	}
}
