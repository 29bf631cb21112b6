/*
 * Lets the player drag a tagged 2D physics object with the mouse. Each frame it first handles a
 * release, then raycasts under the pointer to pick up an accepted object on a press, then pushes
 * the held object toward the pointer. Picking up stores the object and its Rigidbody2D, sets
 * gravity to zero and can freeze rotation. Moving applies a spring-like force scaled by
 * movementSpeed and damped by movementDamping. Releasing sets gravity scale to 1 and can clear the
 * stored object. The isDragging and rigidBody fields carry this state from frame to frame.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Belsadex")]
	[Tooltip("This script is used for drag objects with a Rigidbody2D and a Collider2D components.")]
	public class DragObjects2D : FsmStateAction
	{
		#region Params

		[ActionSection("Objects Accepted")]
		[ArrayEditor(VariableType.String)]
		public FsmArray tags;
		public FsmBool useMultiTags;

		[ActionSection("Data")]

		public FsmGameObject storeGameObject;

		/// <summary>
		/// Set on a press over an accepted object, and set back to null on release when
		/// clearStoredGameObjectOnRelease is true.
		/// </summary>
		private Rigidbody2D rigidBody;
		private RaycastHit2D hitInfo;
		private Vector2 offset;

		[ActionSection("On Touch")]
		public FsmFloat movementSpeed = 300f;
		public FsmFloat movementDamping = 15f;
		public FsmBool freezeRotation = true;
		public FsmBool clearStoredGameObjectOnRelease = true;

		/// <summary>
		/// Gates MoveObjects. It is set on pickup and cleared only by a release while an object and
		/// body are still held.
		/// </summary>
		private bool isDragging;
		#endregion

		public override void OnUpdate()
        {
			// Release runs first, so a drag that ends this frame gets no more force from
			// MoveObjects.
			OnMouseUp();
			DoRaycast();
			MoveObjects();
		}

		/// <summary>
		/// Leaves tags, useMultiTags, storeGameObject and clearStoredGameObjectOnRelease as they
		/// are.
		/// </summary>
		public override void Reset()
        {
            movementSpeed = 300f;
            movementDamping = 15f;
            freezeRotation = true;
        }

		private void DoRaycast()
        {
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			var hit = Physics2D.Raycast(ray.origin, ray.direction);

			if(hit.collider != null)
            {
				// With multi-tag mode every listed tag must match; otherwise any one listed tag
				// selects the object. An empty array never selects anything.
				for (int i = 0; i < tags.stringValues.Length; i++)
				{
					if (!useMultiTags.Value && !hit.collider.gameObject.CompareTag(tags.stringValues[i]))
						continue;

					if (useMultiTags.Value && !hit.collider.gameObject.HasTag(tags.stringValues[i]))
						return;

		            if (Input.GetMouseButtonDown(0))
	                {
						storeGameObject.Value = hit.collider.gameObject;

						rigidBody = storeGameObject.Value.GetComponent<Rigidbody2D>();

						// The object stays stored in storeGameObject, but with rigidBody null
						// MoveObjects does nothing.
						if (rigidBody == null)
							return;

						// Stores the gap between the object's position and the hit point in
						// world space, and adds it back to the pointer when moving.
						offset = (Vector2)hit.collider.gameObject.transform.position - hit.point;

						rigidBody.gravityScale = 0;
						rigidBody.isKinematic = false;

						if (freezeRotation.Value)
							rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;

						isDragging = true;
	                }
				}
            }
        }

        private void MoveObjects()
        {
			if (!isDragging)
				return;

			if (storeGameObject.Value == null || rigidBody == null)
				return;

			// With more than one touch, the body is stopped instead of being pulled.
			if(Input.touchCount > 1)
            {
				rigidBody.velocity = Vector3.zero;
				return;
            }

			var pointerPosition = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Example: pointer (3,2), body (1,1) and offset (0.5,0) give diff (2.5,1). With speed
			// 300 that is a force of (750,300), minus the velocity times 15.
			var diff = pointerPosition - rigidBody.position + offset;

			rigidBody.AddForce(diff * movementSpeed.Value - rigidBody.velocity * movementDamping.Value);
		}

		private void OnMouseUp()
        {
            if (Input.GetMouseButtonUp(0))
            {
				if (storeGameObject.Value == null || rigidBody == null)
					return;

				isDragging = false;

				// Gravity goes back to 1 rather than to the value it had before pickup.
				rigidBody.gravityScale = 1;

				if (clearStoredGameObjectOnRelease.Value)
				{
					storeGameObject.Value = null;
					rigidBody = null;
				}
			}
        }
	}
}
