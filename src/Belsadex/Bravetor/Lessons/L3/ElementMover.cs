/*
 * Lets the player drag one physics body at a time and throw it. Update does nothing while the game
 * is paused, tries a pick on mouse-button-down while nothing is held, and otherwise moves the held
 * element. Picking makes the body kinematic, and releasing makes it dynamic again with a smoothed
 * throw velocity. Both are reported through SendMessage("takeElement") and
 * SendMessage("dropElement") to components on this GameObject, so any handler there with those
 * names reacts.
 */
namespace Belsadex.Bravetor.Lessons.L3
{
	using UnityEngine;

	public class ElementMover : MonoBehaviour
	{
		private const float RAYCAST_MAX_DISTANCE = 999f;
		/// <summary>
		/// Rays are cast along +z from the touch point, so any 2D collider under the finger on
		/// raycastLayer is hit.
		/// </summary>
		private static Vector3 RAYCAST_DIRECTION = new Vector3(0,0,1);

	    // Inspector
	    public LayerMask raycastLayer;

	    // Propierties
	    public Transform elementTaken;

		public Rigidbody2D elementTakenRigidbody;

		// Writings
		private Vector2 force;
		/// <summary>
		/// World position of the element on the previous drag frame, used to turn movement into
		/// velocity.
		/// </summary>
		private Vector2 _lastPosition;
		/// <summary>
		/// Rotation forced onto the held element every frame, so it never spins while dragged.
		/// </summary>
		private Vector3 _eulerAngle;
		private bool firstTime;

		/// <summary>
		/// Use this for initialization.
		/// </summary>
		private void Awake()
		{
			firstTime = true;
			this._eulerAngle = Vector3.zero;
		}

		/// <summary>
		/// Update is called every frame, if the MonoBehaviour is enabled.
		/// </summary>
		private void Update()
		{
			if (Time.timeScale == 0)
				return;

			if (this.elementTaken == null)
			{
				this.checkTakeElements();
			}
			else
			{
				this.moveElement();
			}
		}

		private void moveElement()
		{
			// The element is released whenever the touch count is not exactly one, as when the
			// finger lifts or a second finger lands.
			if(Input.touchCount != 1){
				elementTakenRigidbody.isKinematic = false;
				elementTakenRigidbody.velocity = Vector2.zero;
				elementTakenRigidbody.angularVelocity = 0;
				// The smoothed drag velocity, times 7, becomes the throw. Any leftover motion is
				// cleared first so only this force acts.
				elementTakenRigidbody.AddForce(force * 7);

				this.SendMessage("dropElement", elementTaken.gameObject, SendMessageOptions.DontRequireReceiver);

				elementTaken = null;
				firstTime = true;
			
				return;
			}

			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Keeps the element's own depth, since the converted screen point carries the camera's
			// z.
			mousePosition.z = elementTaken.position.z;

			elementTaken.position = mousePosition;

			// On the first drag frame after a pick there is no previous position, so the velocity
			// sample is zero.
			Vector2 newForce = ((firstTime) ? Vector2.zero : ((Vector2)mousePosition) - _lastPosition);
			newForce /= Time.deltaTime;

			// A per-axis smoothed velocity. A zero or reversed value takes the new sample at once;
			// otherwise it blends, e.g. deltaTime 0.02 gives t = 0.4, so an old 5 and a new 10
			// give 10*0.4 + 5*0.6 = 7.
			if(force.x == 0 || force.x * newForce.x < 0){
				force.x = newForce.x;
			} else {
				float t = Time.deltaTime * 20;
				if(t > 1) t = 1;

				force.x = newForce.x * t + force.x * (1 - t);
			}
			
			if(force.y == 0 || force.y * newForce.y < 0){
				force.y = newForce.y;
			} else {
				float t = Time.deltaTime * 20;
				if(t > 1) t = 1;
			
				force.y = newForce.y * t + force.y * (1 - t);
			}

			_lastPosition = mousePosition;
			elementTaken.eulerAngles = this._eulerAngle;

			firstTime = false;
		}

		private void checkTakeElements()
		{
			if (!Input.GetMouseButtonDown(0))
			{
				return;
			}

			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D[] hit2D = Physics2D.RaycastAll(mousePosition, RAYCAST_DIRECTION, RAYCAST_MAX_DISTANCE, raycastLayer);
			
			if (hit2D == null || hit2D.Length == 0)
			{
				return;
			}

			RaycastHit2D correctHit = hit2D[0];

			// With several hits, the one whose collider's parent has the lowest z wins.
			if(hit2D.Length > 1){
				float minDist = float.PositiveInfinity;
				foreach(var h in hit2D){

					var element = h.collider.transform.parent;

					float distance = element.position.z;
					if(distance < minDist){
						minDist = distance;
						correctHit = h;
					}
					
				}
			}

			elementTakenRigidbody = correctHit.collider.transform.parent.GetComponent<Rigidbody2D>();

			// Only objects whose collider's parent has a Rigidbody2D can be taken; otherwise
			// nothing is held.
			if(elementTakenRigidbody == null)
				return;

			elementTaken = correctHit.collider.transform.parent;
			
			this._eulerAngle.z = elementTaken.eulerAngles.z;

			force = Vector2.zero;
			_lastPosition = elementTaken.position;
			
			this.SendMessage("takeElement", elementTaken.gameObject, SendMessageOptions.DontRequireReceiver);

			elementTaken.GetComponent<Rigidbody2D>().isKinematic = true;
		}

		/// <summary>
		/// Changes the rotation the held element is locked to.
		/// </summary>
		public void setAngle(float angle)
		{
			_eulerAngle.z = angle;
		}
		
		public void restart(){
			_eulerAngle = Vector3.zero;
			force = Vector2.zero;
			_lastPosition = elementTaken.position;
		}
	}
}
