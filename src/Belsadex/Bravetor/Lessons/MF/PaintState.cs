using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.MF
{
	/// <summary>
	/// The letter drawing on the board. startStage shows the round's letter; the child paints it by
	/// moving a pressed finger over its strokes (the 2D colliders under it), each turning paintColor.
	/// When every stroke is painted the controller is told through LetterPainted. lettersName holds
	/// the letter's voice name per round.
	/// </summary>
	public class PaintState : MonoBehaviour
	{
		public MFGameController controller;
		public string[] lettersName;
		public GameObject[] letters;
		public Color paintColor = Color.white;

		public IEnumerator startStage()
		{
			GameObject letter = letters[controller.round];
			letter.SetActive(true);
			List<Collider2D> unpainted = new List<Collider2D>(letter.GetComponentsInChildren<Collider2D>());
			while (unpainted.Count > 0)
			{
				if (Input.GetMouseButton(0))
				{
					Collider2D stroke = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
					if (stroke != null && unpainted.Remove(stroke))
						stroke.GetComponent<SpriteRenderer>().color = paintColor;
				}
				yield return null;
			}
			controller.LetterPainted();
		}

		public void EndStage()
		{
			letters[controller.round].SetActive(false);
		}
	}
}
