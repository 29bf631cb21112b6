// Stand-in for the Collider2DType enum of the PlayMaker action add-ons (the PlayMaker plug-in is not available here).
namespace HutongGames.PlayMaker.Actions
{
	/// <summary>Which 2D collider component an action looks for.</summary>
	public enum Collider2DType
	{
		Any,
		BoxCollider2D,
		CircleCollider2D,
		PolygonCollider2D,
		EdgeCollider2D
	}
}
