/*
 * Picks up a 2D element under the pointer, moves it directly with the pointer while it is held,
 * and throws it with its smoothed recent velocity on release. Update does nothing while timeScale
 * is 0. Otherwise it calls checkTakeElements when nothing is held and moveElement when something
 * is. Taking raycasts along +z on raycastLayer, treats the collider's parent as the element, makes
 * it kinematic and sends takeElement. Dropping happens once the touch count is not exactly one: it
 * makes the body dynamic again, adds force*7 and sends dropElement.
 */
namespace Belsadex.Bravetor.Lessons.L2
{
	using UnityEngine;
	
	public class ElementMover : MonoBehaviour
	{
		const float RAYCAST_MAX_DISTANCE = 999f;
		static Vector3 RAYCAST_DIRECTION = new Vector3( 0, 0, 1 );
		
		public LayerMask raycastLayer;
		
		[System.NonSerialized]
		public Transform elementTaken;
		[System.NonSerialized]
		public Rigidbody2D elementTakenRigidbody;	
		
		Vector2 force;
		Vector2 _lastPosition;
		Vector3 _eulerAngle;
		bool firstTime;
		void Awake ()
		{
			firstTime = true;
			_eulerAngle = Vector3.zero;
		}
		
		void Update ()
		{
			if( Time.timeScale == 0 ){
				return;
			}
			if( elementTaken == null ){
				checkTakeElements();
			}else{
				moveElement();
			}
		}
		
		void moveElement ()
		{
			
			if ( Input.touchCount != 1 )
			{	
				elementTakenRigidbody.isKinematic = false;
				elementTakenRigidbody.velocity = Vector2.zero;
				elementTakenRigidbody.angularVelocity = 0;
				elementTakenRigidbody.AddForce( force * 7 );
				SendMessage("dropElement", elementTaken.gameObject, SendMessageOptions.DontRequireReceiver );
				elementTaken = null;
				firstTime = true;
				return;
			}
			
			Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
		    pos.z = elementTaken.position.z;
			elementTaken.position = pos;
			
			
			// On the first held frame the speed is zero. After that it is the displacement since
			// the last frame, divided by deltaTime to give units per second.
			Vector2 speed = firstTime? Vector2.zero : ((Vector2)pos - _lastPosition);
			speed /= Time.deltaTime;
			
			
			// Each axis takes the new speed outright when it is zero or when the direction
			// reverses. Otherwise it blends in with factor deltaTime*20, capped at 1. At deltaTime
			// 0.02 the factor is 0.4, so speed 10 and force 5 give 10*0.4+5*0.6 = 7.
			if( force.x == 0 || force.x * speed.x < 0 ){
				force.x = speed.x;
			}else{
				float myFactor = Time.deltaTime * 20;
				if( myFactor > 1 ){ myFactor = 1; }
				force.x = speed.x * myFactor + force.x * (1-myFactor);
			}
			
			if( force.y == 0 || force.y * speed.y < 0 ){
				force.y = speed.y;
			}else{
				float myFactor = Time.deltaTime * 20;
				if( myFactor > 1 ){ myFactor = 1; }
				force.y = speed.y * myFactor + force.y * (1-myFactor);
			}
			
			_lastPosition = pos;
			
			// The rotation is pinned to the stored angle every frame while the element is held.
			elementTaken.eulerAngles = _eulerAngle;
			firstTime = false;
			
		}
		
		void checkTakeElements()
		{
			if( ! Input.GetMouseButtonDown(0) ) return;
			
			Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			RaycastHit2D[] hits = Physics2D.RaycastAll(p, RAYCAST_DIRECTION, RAYCAST_MAX_DISTANCE, raycastLayer);
			if( hits == null || hits.Length == 0 ) return;
			
			RaycastHit2D hit = hits[0];
			// When several colliders are hit, the one whose parent has the smallest z wins.
			if( hits.Length > 1 ){
				float minZ = float.PositiveInfinity;
				int hitLen = hits.Length;
				for( int i=0; i<hitLen; i++ ){
					Transform t = (hits[ i ]).collider.transform.parent;
					float z = t.position.z;
					if( z < minZ ){
						minZ = z;
						hit = hits[ i ];
					}
				}
			}
			
			
			elementTakenRigidbody = hit.collider.transform.parent.GetComponent<Rigidbody2D>();
			// If the parent has no Rigidbody2D, nothing is taken, but the rigidbody field is left
			// null.
			if(elementTakenRigidbody == null ) return;
			
			elementTaken = hit.collider.transform.parent;
			_eulerAngle.z = elementTaken.eulerAngles.z;
			force = Vector2.zero;
			
			// This seeds the velocity tracking from where the element was grabbed.
			_lastPosition = (Vector2)elementTaken.position;
			SendMessage("takeElement", elementTaken.gameObject, SendMessageOptions.DontRequireReceiver );
			elementTaken.GetComponent<Rigidbody2D>().isKinematic = true;
		}
		/// <summary>
		/// Sets the z rotation that moveElement enforces while the element is held.
		/// </summary>
		public void setAngle( float angle )
		{
			_eulerAngle.z = angle;
		}
		
		/// <summary>
		/// Resets the held angle to zero and clears the force. It reads elementTaken, so an element
		/// must be held.
		/// </summary>
		public void restart()
		{
			_eulerAngle = Vector3.zero;
			force = Vector2.zero;
			_lastPosition = elementTaken.position;
		}
		
	}	
}
