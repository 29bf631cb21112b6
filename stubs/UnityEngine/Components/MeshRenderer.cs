// Stand-in for Unity's UnityEngine.MeshRenderer (engine not available here).
namespace UnityEngine
{
	/// <summary>Renderer of a mesh; only the common renderer state is kept.</summary>
	public class MeshRenderer : Renderer
	{
	}
}
