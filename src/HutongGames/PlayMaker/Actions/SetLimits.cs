/*
 * Places up to four edge objects just outside the main camera's view when the state is entered,
 * then finishes. Each assigned object is moved to the middle of its screen edge, pushed outward by
 * half its BoxCollider2D size along that edge's axis, and then shifted by its own offset. A limit
 * left unassigned is skipped, and an assigned limit needs a BoxCollider2D.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Belsadex;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Belsadex")]
	[Tooltip("This script is used for set the scene colliders to the screen limits")]
	public class SetLimits : FsmStateAction
	{
		public GameObject leftLimit;
		public Vector3 leftOffset;
		public GameObject rightLimit;
		public Vector3 rightOffset;
		public GameObject topLimit;
		public Vector3 topOffset;
		public GameObject bottomLimit;
		public Vector3 bottomOffset;

		public override void OnEnter()
		{
			SetupLimits();
			Finish();
		}
		
		void SetupLimits()
		{
			if( leftLimit != null)
			{
				// Screen point (0, height/2) is the middle of the left edge. The world z is forced
				// to 0. The integer division rounds down, so a height of 1081 gives 540.
				leftLimit.gameObject.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).x, Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height / 2)).y, 0);
                // A collider 2 units wide moves 1 unit left. This and the offset act on
                // localPosition, so they are in the parent's space.
                leftLimit.gameObject.transform.localPosition -= new Vector3(leftLimit.GetComponent<BoxCollider2D>().size.x / 2, 0f, 0f);
				leftLimit.gameObject.transform.localPosition += leftOffset;
			}

			if(rightLimit != null)
			{
				rightLimit.gameObject.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height / 2)).y, 0);
                // Right is the mirror case: adding half the width moves the object past the right
                // edge.
                rightLimit.gameObject.transform.localPosition += new Vector3(rightLimit.GetComponent<BoxCollider2D>().size.x / 2, 0f, 0f);
				rightLimit.gameObject.transform.localPosition += rightOffset;
			}

			if(topLimit != null)
			{
				topLimit.gameObject.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, Screen.height)).y, 0);
                // For top and bottom, the collider height is used, moving the object up or down.
                topLimit.gameObject.transform.localPosition += new Vector3(0f, topLimit.GetComponent<BoxCollider2D>().size.y / 2, 0f);
				topLimit.gameObject.transform.localPosition += topOffset;
			}

			if(bottomLimit != null)
			{
				bottomLimit.gameObject.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 0)).x, Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, 0)).y, 0);
                bottomLimit.gameObject.transform.localPosition -= new Vector3(0f, bottomLimit.GetComponent<BoxCollider2D>().size.y / 2, 0f);
				bottomLimit.gameObject.transform.localPosition += bottomOffset;
			}
		}
	}
}
