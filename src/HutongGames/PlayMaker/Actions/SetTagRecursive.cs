/*
 * Sets the tag on the target object. If recursive is set, it also tags every Transform beneath it,
 * including inactive ones when includeInactive is set. Then it finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.GameObject)]
	[Tooltip("Sets a Game Object's Tag.")]
	public class SetTagRecursive : FsmStateAction
	{
		public FsmOwnerDefault gameObject;

		[UIHint(UIHint.Tag)]
		public FsmString tag;

		public FsmBool recursive;
		public FsmBool includeInactive;

		public override void Reset()
		{
			gameObject = null;
			tag = "Untagged";
		}

		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go != null)
			{
				go.tag = tag.Value;
			}
			if(go != null && recursive.Value)
			{
				// The array also holds the object's own Transform, so the root is tagged a second
				// time.
				Transform[] children = go.GetComponentsInChildren<Transform>(includeInactive.Value);
				for (int i = 0; i < children.Length; i++)
				{
					children[i].tag = tag.Value;
				}
			}
			Finish();
		}
	}
}
