using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belsadex.Bravetor.Lessons
{
	/// <summary>
	/// The reward marker of a lesson: a row of UI elements, one per objective, on a canvas that is
	/// shown while a reward is given. An earned element turns full white; the others stay at 30%
	/// alpha. Elements are found by their GameObject name, which callers compare with enum names.
	/// </summary>
	public class MarkerManager : MonoBehaviour
	{
		private const float TIME_OPEN = 1f;

		public List<Graphic> elements;

		private int[] _order;

		private Canvas _canvas;

		private void Awake()
		{
			_canvas = GetComponent<Canvas>();
			for (int i = 0; i < elements.Count; i++)
			{
				elements[i].color = new Color(1f, 1f, 1f, 0.3f);
			}
			CloseMarker(false);
		}

		public void ShowMarker()
		{
			if (_canvas != null)
				_canvas.enabled = true;
		}

		public void MarkElement(int index)
		{
			elements[index].color = Color.white;
		}

		public void CloseMarker(bool animated = true)
		{
			if (_canvas != null)
				_canvas.enabled = false;
		}

		/// <summary>
		/// Shows the marker, marks element index after delay seconds and, when close is set, closes
		/// the marker again after TIME_OPEN more seconds. An index outside the list marks nothing.
		/// </summary>
		public void RewardEarned(int index, bool close, float delay = 1f)
		{
			StartCoroutine(rewardEarned(index, close, delay));
		}

		private IEnumerator rewardEarned(int index, bool close, float delay)
		{
			ShowMarker();
			yield return new WaitForSeconds(delay);

			if (index >= 0 && index < elements.Count)
				MarkElement(index);

			if (close)
			{
				yield return new WaitForSeconds(TIME_OPEN);
				CloseMarker();
			}
		}

		/// <summary>
		/// Shows the marker with the rewards earned, and leaves it open.
		/// </summary>
		public void ShowMarkerFinal()
		{
			StopAllCoroutines();
			ShowMarker();
		}

		/// <summary>
		/// Where element index is in the world, for objects that fly into the marker.
		/// </summary>
		public Vector3 GetElementPos(int index)
		{
			return elements[index].transform.position;
		}

		/// <summary>
		/// The element indexes 0..Count-1 in a random order.
		/// </summary>
		public int[] GetElementIndexes()
		{
			int[] indexes = new int[elements.Count];
			for (int i = 0; i < indexes.Length; i++)
			{
				indexes[i] = i;
			}
			for (int i = 0; i < indexes.Length; i++)
			{
				int j = Random.Range(0, indexes.Length);
				int tmp = indexes[i];
				indexes[i] = indexes[j];
				indexes[j] = tmp;
			}
			_order = indexes;
			return indexes;
		}

		/// <summary>
		/// A random element index other than the one at position in the order GetElementIndexes gave.
		/// </summary>
		public int GetOtherRandomIndex(int position)
		{
			int current = _order[position];
			int other = Random.Range(0, elements.Count - 1);
			return other >= current ? other + 1 : other;
		}
	}
}
