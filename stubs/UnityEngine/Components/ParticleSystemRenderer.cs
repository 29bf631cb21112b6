// Stand-in for Unity's UnityEngine.ParticleSystemRenderer (engine not available here).
namespace UnityEngine
{
	/// <summary>Renderer of a particle system; only the common renderer state is kept.</summary>
	public class ParticleSystemRenderer : Renderer
	{
	}
}
