/*
 * A PlayMaker action that sets the trigger flag on a 2D collider of the target object when its
 * state is entered, then finishes at once. The colliderType field chooses which collider type is
 * looked up, and Any takes whatever Collider2D the object returns.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions.Belsadex.Physics2d
{
	[ActionCategory("Physics 2d")]
	[Tooltip("Controls whether 2D physics affects the Game Object.")]
	public class SetTrigger2D : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(Collider2D))]
		public FsmOwnerDefault gameObject;

		[RequiredField]
		public FsmBool isTrigger;

		public Collider2DType colliderType;

		public override void Reset()
		{
			gameObject = null;
			isTrigger = false;
		}

		public override void OnEnter()
		{
			SetTrigger();
			Finish();
		}

		void SetTrigger()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			// If the owner target resolves to no object, nothing changes, but OnEnter still calls
			// Finish.
			if (go == null)
			{
				return;
			}

			Collider2D collider = null;
			// If the object has no collider of the chosen type, or the enum value has no case
			// here, collider stays null and the flag is left as it was.
			switch (colliderType)
			{
				case Collider2DType.Any:
					collider = go.GetComponent<Collider2D>();
					break;
				case Collider2DType.BoxCollider2D:
					collider = go.GetComponent<BoxCollider2D>();
					break;
				case Collider2DType.CircleCollider2D:
					collider = go.GetComponent<CircleCollider2D>();
					break;
				case Collider2DType.PolygonCollider2D:
					collider = go.GetComponent<PolygonCollider2D>();
					break;
				case Collider2DType.EdgeCollider2D:
					collider = go.GetComponent<EdgeCollider2D>();
					break;
				default:
					break;
			}
			if (collider == null)
			{
				return;
			}
			collider.isTrigger = isTrigger.Value;
		}
	}
}
