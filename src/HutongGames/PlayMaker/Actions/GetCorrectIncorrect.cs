/*
 * Picks at random which of the parent's first two children is correct, stores the other child as
 * incorrect, and finishes. The parent needs at least two children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using Belsadex;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Belsadex")]
	[Tooltip("This script is used for get a random correct and incorrect child objects from a parent")]
	public class GetCorrectIncorrect : FsmStateAction
	{
		public FsmGameObject parent;
		[UIHint(UIHint.Variable)]
		public FsmGameObject correct;
		[UIHint(UIHint.Variable)]
		public FsmGameObject incorrect;

		public override void OnEnter()
		{
			List<int> indexList = new List<int>() { 0, 1 };
			int randomIndex = Random.Range(0, indexList.Count);
			// The index left in the list is the other child: drawing 1 leaves [0], and drawing 0
			// leaves [1].
			indexList.RemoveAt(randomIndex);
			
			correct.Value = parent.Value.transform.GetChild(randomIndex).gameObject;
			incorrect.Value = parent.Value.transform.GetChild(indexList[0]).gameObject;

			Finish();
		}
	}
}
