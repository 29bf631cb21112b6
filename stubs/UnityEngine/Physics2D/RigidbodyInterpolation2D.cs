// Stand-in for Unity's UnityEngine.RigidbodyInterpolation2D (engine not available here).
namespace UnityEngine
{
	/// <summary>Smoothing of a 2D body's drawn motion.</summary>
	public enum RigidbodyInterpolation2D
	{
		None = 0,
		Interpolate = 1,
		Extrapolate = 2
	}
}
