using UnityEngine;

namespace Belsadex.Bravetor.HUD
{
	/// <summary>
	/// Destroys its object time seconds after it starts.
	/// </summary>
	public class DestroyAfterTime : MonoBehaviour
	{
		public float time;

		void Start()
		{
			Destroy(gameObject, time);
		}
	}
}
