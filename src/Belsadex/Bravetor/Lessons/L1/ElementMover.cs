/*
 * Lets the player grab a physics object with one touch, drag it, and fling it on release. Update
 * does nothing while time is paused, and otherwise either looks for a new press or moves the held
 * object. Pickup and release are sent to other components on this GameObject as takeElement and
 * dropElement. While the object is held its Rigidbody2D is kinematic and follows the pointer, and
 * the smoothed drag velocity in force is applied when it is released.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L1
{
	public class ElementMover : MonoBehaviour
	{
		private const float RAYCAST_MAX_DISTANCE = 999;
		private static Vector3 RAYCAST_DIRECTION = new Vector3(0, 0, 1);

		public LayerMask raycastLayer;
		
		private bool firstTime;
		
		public Transform elementTaken;
		
		public Rigidbody2D elementTakenRigidbody;
 		
		private Vector2 force;
		private Vector2 _lastPosition;
		private Vector3 _eulerAngle;
		
		private void Awake()
		{
			firstTime = true;
			_eulerAngle = Vector3.zero;
		}
		
		private void Update()
		{	
			if (Time.timeScale == 0)
				return;
			
			if (elementTaken == null)
				checkTakeElements();
			else
				moveElement();
		}
		
		/// <summary>
		/// Any touch count other than exactly one, including zero, releases the object. Velocity is
		/// cleared and force × 7 applied before dropElement is sent, and elementTaken is cleared
		/// only afterwards so the receiver still gets the object.
		/// </summary>
		private void moveElement()
		{			
			if (Input.touchCount != 1)
			{
				
				elementTakenRigidbody.isKinematic = false;
				elementTakenRigidbody.velocity = Vector2.zero;		
				elementTakenRigidbody.angularVelocity = 0;
				elementTakenRigidbody.AddForce(force * 7);
				SendMessage("dropElement", elementTaken.gameObject, SendMessageOptions.DontRequireReceiver);
				elementTaken = null;
				firstTime = true;
				return;
			}
			
			Vector3 newPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			newPosition.z = elementTaken.position.z;			
			elementTaken.position = newPosition;

			// Pointer velocity in world units per second; the first frame after pickup uses zero.
			Vector2 tempForce = firstTime ? Vector2.zero : ((Vector2)newPosition - _lastPosition);
			tempForce /= Time.deltaTime;
			// On each axis, a zero stored value or a change of direction takes the new velocity at
			// once. Otherwise the new velocity is blended with weight deltaTime × 20, capped at 1;
			// at 60 fps this gives about 0.33 × new + 0.67 × old.
			if (force.x == 0 || force.x * tempForce.x < 0)
			{
				force.x = tempForce.x;
			}
			else
			{
				float factor = Time.deltaTime * 20;
				if (factor > 1) factor = 1;
				force.x = tempForce.x * factor + force.x * (1f - factor);
			}


			if (force.y == 0 || force.y * tempForce.y < 0)
			{
				force.y = tempForce.y;
			}
			else
			{
				float factor = Time.deltaTime * 20;
				if (factor > 1) factor = 1;
				force.y = tempForce.y * factor + force.y * (1f - factor);
			}
			
			_lastPosition = newPosition;
			// Holds the rotation at the angle captured on pickup or set through setAngle.
			elementTaken.eulerAngles = _eulerAngle;
			firstTime = false;
		}
		
		/// <summary>
		/// Acts only on the frame the button goes down. Raycasts along +z and, when there are
		/// several hits, keeps the one whose collider's parent has the smallest z. Colliders must
		/// sit on a child of the draggable object, because the Rigidbody2D is taken from the
		/// parent; without one nothing is grabbed.
		/// </summary>
		public void checkTakeElements()
		{
			if (!Input.GetMouseButtonDown(0))
				return;
			
			Vector3 newPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hit2Ds= Physics2D.RaycastAll(newPosition, RAYCAST_DIRECTION, RAYCAST_MAX_DISTANCE, raycastLayer.value);
			
			if (hit2Ds == null || hit2Ds.Length == 0)
				return;
			
			
			RaycastHit2D hit2D = hit2Ds[0];
			if (hit2Ds.Length > 1)
			{
				float minZ = float.PositiveInfinity;
				foreach (RaycastHit2D hit in hit2Ds)
				{
					Transform parent = hit.collider.transform.parent;
					float Zvalue = parent.position.z;

					if (Zvalue < minZ)
					{
						minZ = Zvalue;
						hit2D = hit;
					}
				}
			}
			
			elementTakenRigidbody = hit2D.collider.transform.parent.GetComponent<Rigidbody2D>();
			if (elementTakenRigidbody == null)
				return;
			
			elementTaken = hit2D.collider.transform.parent;
			_eulerAngle.z = elementTaken.eulerAngles.z;
			force = Vector2.zero;
			_lastPosition = elementTaken.position;
			
			SendMessage("takeElement", elementTaken.gameObject, SendMessageOptions.DontRequireReceiver);
			// Made kinematic after takeElement is sent, so drag movement rather than physics moves
			// it.
			elementTaken.GetComponent<Rigidbody2D>().isKinematic = true;
		}
		
		public void setAngle(float angle)
		{
			_eulerAngle.z = angle; 
		}
		
		/// <summary>
		/// elementTaken must be set, as its position is read.
		/// </summary>
		public void restart()
		{
			_eulerAngle = Vector3.zero;
			force = Vector2.zero;
			_lastPosition = elementTaken.position;
		}
		
	}
}
