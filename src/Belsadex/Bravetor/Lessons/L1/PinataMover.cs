/*
 * Lets the player grab the pinata and pull it by moving the rope's last point to the pointer. On
 * release, a pull longer than 4.3 units pushes that point back toward the first rope point with
 * force proportional to the excess. Awake lowers the rope anchor on wide screens. After finish,
 * the anchor rises each frame until this component removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belsadex.Bravetor.Lessons.L1
{
	public class PinataMover : MonoBehaviour
	{
		private const float RAYCAST_MAX_DISTANCE = 999; 
		private static Vector3 RAYCAST_DIRECTION = new Vector3(0, 0, 1);
		
		public GameObject pinata;
		
		private bool _taken;

		public LayerMask layerRaycast;
		private Vector2 offset;
		public Transform firstRopePoint;
		public Transform lastRopePoint;

		public bool hideRope;

		private void Awake()
		{
			adjustRopoPos();
		}

		private void adjustRopoPos()
		{
			// At or below 4:3, itsNotHD stays 10. Wider screens give (40/3)/aspect; at 16:9 that
			// is 13.333/1.778 = 7.5, so diff is 2.5 and the anchor drops by 0.375.
			float itsNotHD = 10;
			if (Common.ASPECT_RATIO > 4f / 3f)
				itsNotHD = (40f / 3f) / Common.ASPECT_RATIO;
			
			float diff = 10 - itsNotHD;
			HingeJoint2D joint = firstRopePoint.GetComponent<HingeJoint2D>();
			Vector2 connected = joint.connectedAnchor;
			connected.y -= diff * 0.15f;
			joint.connectedAnchor = connected;
		}

		private void Update()
		{
			if(hideRope)
				hiddingRope();
			else if(_taken)
			    movePinata();
			else
				checkTake();
		}
		
		private void checkTake()
		{
			if (! Input.GetMouseButtonDown(0))
				return;
			
			Vector3 raycastStartPosition = Util.getRaicastStartPosition(Input.mousePosition);
			
			RaycastHit2D[] hit2Ds = Physics2D.RaycastAll(raycastStartPosition, RAYCAST_DIRECTION, RAYCAST_MAX_DISTANCE, layerRaycast.value);
			
			if (hit2Ds == null || hit2Ds.Length == 0)
				return;
			
			// Stores the grab point relative to the pinata so the same spot stays under the finger
			// while dragging.
			offset = hit2Ds[0].point;
			offset.x -= pinata.transform.position.x;
			offset.y -= pinata.transform.position.y;
			
			_taken = true;
		}
		
		private void movePinata()
		{
			if (!Input.GetMouseButton(0))
			{
				soltar();
				return;
			}

			Vector3 pos = lastRopePoint.position;
			
			
			// Maps the screen fraction −0.5..0.5 onto the world width (2 × orthoSize × aspect) and
			// height (2 × orthoSize) measured from world origin. It matches the pointer only with
			// the camera at x = y = 0.
			float worldRatio = 2 * Camera.main.orthographicSize * Common.ASPECT_RATIO;
			pos.x = Input.mousePosition.x / Screen.width - 0.5f;
			pos.x *= worldRatio;
			pos.x -= offset.x;

			pos.y = Input.mousePosition.y / Screen.height - 0.5f;
			pos.y *= 2 * Camera.main.orthographicSize;
			pos.y -= offset.y;

			lastRopePoint.position = pos;
		}
		
		private void soltar()
		{
			_taken = false;
			
			float distance = Vector3.Distance(firstRopePoint.position, lastRopePoint.position);
			if (distance < 4.3f)
				return;

			Vector2 dir = firstRopePoint.position - lastRopePoint.position;
			distance -= 4.3f;
			// Atan only returns −90°..90°, so the sign flip for a leftward x restores the true
			// direction. The result is dir rescaled to the excess length: a 5.3-unit stretch gives
			// length 1 and a force of 2500 toward the first point.
			float angle = Mathf.Atan(dir.y / dir.x);
			bool pointsLeft = dir.x < 0;
			dir.x = Mathf.Cos(angle) * distance;
			dir.y = Mathf.Sin(angle) * distance;
			if (pointsLeft)
			{
				dir.x *= -1;
				dir.y *= -1;
			}
			lastRopePoint.GetComponent<Rigidbody2D>().AddForce(dir * 2500);
		}
		
		/// <summary>
		/// Removes the grab end's collider so raycasts can no longer hit it there.
		/// </summary>
		public void finish()
		{
			hideRope = true;
			Destroy(lastRopePoint.GetComponent<Collider2D>());
		}
		
		
		private void hiddingRope()
		{
			HingeJoint2D joint = firstRopePoint.GetComponent<HingeJoint2D>();
			Vector2 connected = joint.connectedAnchor;
			// The anchor rises 10 units per second; Destroy(this) removes only this component once
			// it passes 20.
			connected.y += Time.deltaTime * 10;
			joint.connectedAnchor = connected;
			
			if (connected.y > 20)
				Destroy(this);
		}
		
	}
}
