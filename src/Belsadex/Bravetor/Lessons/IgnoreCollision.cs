using UnityEngine;

namespace Belsadex.Bravetor.Lessons
{
	/// <summary>
	/// Keeps this object's collider from touching another one (objectToIgnore's), as food spawned
	/// over the fridge door must not be pushed by it.
	/// </summary>
	public class IgnoreCollision : MonoBehaviour
	{
		public GameObject objectToIgnore;

		public void SetIgnoreCollider(Collider2D other)
		{
			Physics2D.IgnoreCollision(GetComponent<Collider2D>(), other);
		}
	}
}
