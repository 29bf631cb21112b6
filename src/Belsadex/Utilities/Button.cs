using UnityEngine;

namespace Belsadex.Utilities
{
	/// <summary>
	/// Makes a 2D collider tappable: a touch that starts and ends on it sends message to its
	/// object and up to its parents, whose scripts take it with a private method of that name.
	/// </summary>
	public class Button : MonoBehaviour
	{
		public string message = "click";

		private void OnMouseUpAsButton()
		{
			SendMessageUpwards(message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
