/*
 * Holds two colours and a colour array as inspector data; it defines no methods of its own.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L11
{
	[ExecuteInEditMode]
	public class Gradient : MonoBehaviour
	{
		public Color topColor;

		public Color downColor;

		public Color[] colours;
	}
}
