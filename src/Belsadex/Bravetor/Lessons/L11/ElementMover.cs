/*
 * Lets the player grab a 2D physics body under a mouse press, drag it with the pointer and throw
 * it on release. Update does nothing while the time scale is zero; otherwise it calls
 * checkTakeElements when nothing is held and moveElement when something is. checkTakeElements
 * raycasts, picks a hit, makes the body kinematic and records its rotation and position.
 * moveElement moves the body to the pointer, keeps a smoothed velocity in force, and once the
 * touch count is not exactly one it drops the body and pushes it with that force. Other components
 * on this object get "takeElement" and "dropElement" messages carrying the held GameObject.
 */
using UnityEngine;


namespace Belsadex.Bravetor.Lessons.L11
{
	public class ElementMover : MonoBehaviour
	{
		private const float RAYCAST_MAX_DISTANCE = 999f;
	
		private static Vector3 RAYCAST_DIRECTION = new Vector3(0, 0, 1);
	
		public LayerMask raycastLayer;
	
		public Transform elementTaken;
	
		public Rigidbody2D elementTakenRigidbody;
	
		/// <summary>
		/// Smoothed pointer velocity in world units per second, set to zero on each pickup and
		/// applied, scaled by 7, as the throw force on release.
		/// </summary>
		Vector2 force;
	
		Vector2 _lastPosition;
	
		/// <summary>
		/// Rotation held on the dragged body every frame. Its z is set at pickup or by setAngle.
		/// </summary>
		Vector3 _eulerAngle;
	
		/// <summary>
		/// True until the first drag frame after a pickup, so that frame counts as zero velocity
		/// instead of a jump from the stored position.
		/// </summary>
		bool firstTime;
	
	
		private void Awake()
		{
			firstTime = true;
		
			_eulerAngle = Vector3.zero;
		}
	
		private void Update()
		{
			if (Time.timeScale == 0f) 
			{
				return;
			}
		
			if (elementTaken == null) 
			{
				checkTakeElements();
			}
			else 
			{
				moveElement();
			}
		}
	
		private void moveElement()
		{
			if (Input.touchCount != 1) 
			{
				// A body that is not kinematic is driven by physics again. Its velocity is cleared
				// first so only the throw force sets its motion.
				elementTakenRigidbody.isKinematic = false;	
				elementTakenRigidbody.velocity = Vector2.zero;
				elementTakenRigidbody.angularVelocity = 0f;	
				elementTakenRigidbody.AddForce(force * 7f);	
			
				SendMessage("dropElement", elementTaken.gameObject, SendMessageOptions.DontRequireReceiver);
			
				elementTaken = null;
				firstTime = true;
				return;
			}
		
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mousePosition.z = elementTaken.position.z;
			elementTaken.position = mousePosition;
		
			// Turns this frame's movement into a per-second velocity. For example, 0.1 units in a
			// 0.02 s frame gives 5 units/s.
			Vector2 currentVelocity = firstTime ? Vector2.zero : (Vector2)mousePosition - _lastPosition;
			currentVelocity /= Time.deltaTime;
		
			// A zero force or a change of direction takes the new velocity at once. Otherwise it
			// is blended with weight deltaTime*20, capped at 1: at 0.02 s the weight is 0.4, so
			// force 5 and velocity 10 give 10*0.4 + 5*0.6 = 7.
			if (force.x == 0f || force.x * currentVelocity.x < 0 ) {
				force.x = currentVelocity.x;
			}
			else {
				float factor = Time.deltaTime * 20f;
				if (factor > 1f) {
					factor = 1f;
				}
				force.x = currentVelocity.x * factor + force.x * (1 - factor);
			}
		
			if (force.y == 0f || force.y * currentVelocity.y < 0 ) {
				force.y = currentVelocity.y;
			}
			else {
				float factor = Time.deltaTime * 20f;
				if (factor > 1f) {
					factor = 1f;
				}
				force.y = currentVelocity.y * factor + force.y * (1 - factor);
			}
			
			_lastPosition = mousePosition;
		
			elementTaken.eulerAngles = _eulerAngle;
			firstTime = false;
		}
	
		private void checkTakeElements()
		{
			if (!Input.GetMouseButtonDown(0)) 
			{
				return;
			}
		
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
			RaycastHit2D[] hits = Physics2D.RaycastAll(mousePosition, RAYCAST_DIRECTION, RAYCAST_MAX_DISTANCE, raycastLayer);
		
			if (hits == null || hits.Length == 0) 
			{
				return;
			}
		
			RaycastHit2D takenHit = hits[0];
	
			if (hits.Length > 1) 
			{
				// Among several hits, the one whose collider's parent has the smallest z is taken.
				float zPosition = float.PositiveInfinity;
	
				foreach (var item in hits) {
					var target = item.collider.transform.parent;
					var z = target.position.z;
				
					if (z < zPosition) {
						zPosition = z;
						takenHit = item;
					}
				}
			}

			// The draggable body is the collider's parent. If that parent has no Rigidbody2D,
			// nothing is picked up.
			elementTakenRigidbody = takenHit.collider.transform.parent.GetComponent<Rigidbody2D>();
		
			if (elementTakenRigidbody == null) 	
			{
				return;		
			}
		
			elementTaken = takenHit.collider.transform.parent;
		
			_eulerAngle.z = elementTaken.eulerAngles.z;
		
			force = Vector2.zero;
		
			_lastPosition = elementTaken.position;
		
			SendMessage("takeElement", elementTaken.gameObject, SendMessageOptions.DontRequireReceiver);
		
			elementTaken.GetComponent<Rigidbody2D>().isKinematic = true;
		}
	
		public void setAngle(float angle)
		{
			_eulerAngle.z = angle;
		}
	
		/// <summary>
		/// Reads elementTaken's position, so it needs a body to be held.
		/// </summary>
		public void restart()
		{
			_eulerAngle = Vector3.zero;
		
			force = Vector2.zero;
		
			_lastPosition = elementTaken.position;
		}
	
	
	}
}
