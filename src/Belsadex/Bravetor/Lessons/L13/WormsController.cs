/*
 * Spawns worms one at a time under this object, up to six, taking prefabs in an order generated at
 * Awake.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L13
{
	public class WormsController :MonoBehaviour
	{
		public int[] wormsOrder ;
		private int count = 0;
        public GameObject[] wormsPrefab;

		void Awake () {
			generateOrder();
			createWorm ();
		}
	

		public void createWorm () {
			// Caps spawning at six to match wormsOrder's length, so later calls from butterflies
			// do nothing.
			if (count >= 6)
				return;
			GameObject worm = wormsPrefab[wormsOrder[count]];
			worm =  Instantiate(worm);
			worm.transform.parent = transform;
			count++;
		}

		void generateOrder () 
		{
			wormsOrder = new int[6];
			const int MAX_WORMS = 3;
			for (int i =0; i < 6 ; i++)
				wormsOrder[i] = Util.getNoRepeatRandomInt(MAX_WORMS , i == 0 || i == MAX_WORMS);
		}
	}
}
