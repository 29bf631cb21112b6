/*
 * On start, moves itself under SI4Controller's vehicleParent and keeps its previous local position
 * as the offset from the new parent.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L11
{
	public class Game4Animal : MonoBehaviour
	{
		private void Awake()
		{
		}

		private void Start()
		{
			Vector3 localPosition = transform.localPosition;
			transform.parent = SI4Controller.instance.vehicleParent;
			transform.localPosition = localPosition;
		}

		private void Update()
		{
		}

		public Character type;
	}
}
