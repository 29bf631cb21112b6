// Stand-in for Unity's legacy UnityEngine.EllipsoidParticleEmitter (engine not available here).
namespace UnityEngine
{
	/// <summary>Legacy emitter with an ellipsoid shape; behaves as its base here.</summary>
	public class EllipsoidParticleEmitter : ParticleEmitter
	{
	}
}
