/*
 * Lets the player drag a tagged 2D physics body by pulling it toward the mouse with a
 * spring-and-damper force. Other code must call DragRaycast each frame with the accepted tags. A
 * left-button press over a matching collider records the object, its rigidbody and the grab
 * offset, and sets gravity to zero. FixedUpdate pushes the held body each physics step. Update
 * watches for release; on release it sets gravity to 1, raises the static onMouseUp event with the
 * object, and clears both references.
 */
namespace Belsadex.Bravetor.Lessons
{
	using UnityEngine;
	public class DragSystem : MonoBehaviour
	{
		public GameObject objectDrag;
		
		Rigidbody2D objectDragRigidbody;
		
		[HideInInspector]
		public GameObject lastObjectDrag;
		[HideInInspector]
		public bool isDragging;
		Vector2 offset;
		float speed = 300;
		float damping = 15;
		
		public delegate void OnMouseUpEvent( GameObject objectDrag );
		public static event OnMouseUpEvent onMouseUp;
		
		void Update ()
		{
			OnMouseUp();
		}
		
		void FixedUpdate () 
		{
			MoveObjects();
		}
		
		public void SetSpeed( float speed ){
			this.speed = speed;
		}
		public void SetDamping( float damping ){
			this.damping = damping;
		}
		
		public RaycastHit2D DragRaycast( string[] acceptedTags )
		{
			Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
			
			RaycastHit2D hit =  Physics2D.Raycast( ray.origin, ray.direction );
			if( hit.collider != null )
			{				
				for( int i = 0; i < acceptedTags.Length; i++ )
				{
					if(hit.collider.tag == acceptedTags[ i ] && Input.GetMouseButtonDown(0) )
					{
						// The offset keeps the grabbed point under the cursor instead of snapping
						// the centre to it. For example, a centre at (2,1) hit at (2.5,1) gives an
						// offset of (-0.5,0), so the centre is pulled to half a unit left of the
						// cursor.
						offset = (Vector2)hit.collider.gameObject.transform.position - hit.point;
						objectDrag = hit.collider.gameObject;
						objectDragRigidbody = objectDrag.GetComponent<Rigidbody2D>();
						objectDragRigidbody.gravityScale = 0;
						isDragging = true;
					}
				}
			}
			
			return hit;
		}
		
		void MoveObjects()
		{
			if( objectDrag == null || objectDragRigidbody == null ) return;
			
			// With two or more touches the body is stopped and gets no force this step.
			if ( Input.touchCount > 1)
			{
				objectDragRigidbody.velocity = Vector3.zero;
				return;
			}
			
			lastObjectDrag = objectDrag;
			Vector2 target = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Vector2 diff = (target - objectDrag.GetComponent<Rigidbody2D>().position + offset);
			
			// This is a spring toward the target minus damping on velocity. With diff (1,0),
			// velocity (2,0), speed 300 and damping 15, the force is (300-30,0) = (270,0).
			objectDragRigidbody.AddForce( diff * speed - objectDrag.GetComponent<Rigidbody2D>().velocity * damping );
			
		}

		void OnMouseUp()
		{
			if ( Input.GetMouseButtonUp(0) ) 
			{
				if( objectDrag == null ) return;
				
				isDragging = false;
				// Gravity is set to 1 whatever it was before the drag.
				objectDragRigidbody.gravityScale = 1;
				
				if( DragSystem.onMouseUp != null ){
					DragSystem.onMouseUp( objectDrag );
				}

				objectDrag = null;
				objectDragRigidbody = null;
			}	
		}
		void OnDestroy()
		{
			// This clears every subscriber of the shared static event, not just those tied to this
			// instance.
			DragSystem.onMouseUp = null;
		}
	}
}
