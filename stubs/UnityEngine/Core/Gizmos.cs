// Stand-in for Unity's UnityEngine.Gizmos (engine not available here): editor drawing, nothing drawn.
namespace UnityEngine
{
	public sealed class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}
}
