/*
 * Shows progress on a row of sprite elements. Awake caches the element count and, when
 * randomPositions is set, moves each element along local x to a slot index from
 * Util.getNoRepeatRandomInt. updateMarker then turns reached elements white and dims the rest,
 * counting them either by index or through an order such as one from generateRandomElementOrder.
 */
using UnityEngine;
namespace Belsadex.Bravetor.Lessons
{
	public class GeneralMarker : MonoBehaviour
	{
		public float elementsSeparation = 1.25f;
		public SpriteRenderer[] elements;
		public bool randomPositions = true;
		private int elementCount;
        public GeneralMarker ()
        {
        }

		private void Awake()
		{
			this.elementCount = this.elements.Length;
			if (this.randomPositions)
			{
				this.setRandomPositions();
			}
		}
		private void setRandomPositions()
		{
			for (int i = 0; i < this.elementCount; i++)
			{
				int noRepeatRandomInt = Util.getNoRepeatRandomInt(this.elementCount, i == 0);
				// Slots are centred on zero. With 4 elements and a separation of 1.25, index 0
				// gives 1.25 * (0 - 2 + 0.5) = -1.875 and index 3 gives 1.875.
				this.elements[i].transform.localPosition = new Vector3(this.elementsSeparation * (noRepeatRandomInt - this.elementCount / 2f + 0.5f), 0f, 0f);
			}
		}
		public void updateMarker(int currentElement, int[] elementOrder = null)
		{
			Color color = new Color(1f, 1f, 1f, 0.3f);
			for (int i = 0; i < this.elementCount; i++)
			{
				bool lit = false;
				if (elementOrder == null)
				{
					lit = (i < currentElement);
				}
				else
				{
					// With an order given, element i is lit when it appears among the first
					// currentElement entries of that order.
					for (int j = 0; j < currentElement && !lit; j++)
					{
						lit = (elementOrder[j] == i);
					}
				}
				this.elements[i].color = ((!lit) ? color : Color.white);
			}
		}
		public Vector3 getInstrumentPos(int type)
		{
			return this.elements[type].transform.position;
		}
		public int[] generateRandomElementOrder()
		{
			int[] order = new int[this.elementCount];
			for (int i = 0; i < this.elementCount; i++)
			{
				order[i] = Util.getNoRepeatRandomInt(this.elementCount, i == 0);
			}
			return order;
		}
		public int getRandomOtherElement(int current, int[] order)
		{
			int result;
			// At the last position it rerolls until the pick differs from order[current].
			// Otherwise it returns a random later entry of order.
			if (current == this.elementCount - 1)
			{
				for (result = UnityEngine.Random.Range(0, this.elementCount); result == order[current]; result = UnityEngine.Random.Range(0, this.elementCount))
				{
				}
			}
			else
			{
				result = order[UnityEngine.Random.Range(current + 1, this.elementCount)];
			}
			return result;
		}
	}
}
