namespace Belsadex.Bravetor.Lessons.L20
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// The conveyor-belt lesson. piecesInstantiated holds the puzzle pieces on the belt, which
	/// ConveyorBelt moves.
	/// </summary>
	public class MF3Controller : MonoBehaviour
	{
		public List<GameObject> piecesInstantiated = new List<GameObject>();
	}
}
