/*
 * At start, takes SI4Controller's vehicle animal, parents it to cesta, and seats it at a fixed
 * offset for its character with z set to 0.1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L11
{
	public class AirBallonGame4 : MonoBehaviour
	{
		private void Awake()
		{
		}

		private void Start()
		{
			Transform animal = SI4Controller.instance.vehicleAnimal.transform;
			animal.parent = cesta;
			Character type = animal.GetComponent<Game4Animal>().type;
			Dictionary<Character, Vector2> seatOffsets = new Dictionary<Character, Vector2>
			{
				{
					Character.Cowy,
					new Vector2(0f, 0f)
				},
				{
					Character.Lisa,
					new Vector2(-0.4f, 0.85f)
				},
				{
					Character.Billy,
					new Vector2(0.1f, 0.72f)
				}
			};
			// A character that isn't one of the three dictionary keys makes this indexer throw
			// KeyNotFoundException.
			Vector3 seatPosition = seatOffsets[type];
			seatPosition.z = 0.1f;
			animal.localPosition = seatPosition;
		}

		private void Update()
		{
		}

		private Camera cameraBallon;

		private Vector3 cameraPos;

		public Transform cesta;
	}
}
