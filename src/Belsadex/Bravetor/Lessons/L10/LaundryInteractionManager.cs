/*
 * Turns pointer input into laundry actions. Each frame, Update raycasts at the pointer. A press
 * goes to checkCollider for taps on the basket, washing machine and pinned clothes. A held button
 * goes to checkCloth, which picks up draggable objects into objectTouched. FixedUpdate then pulls
 * objectTouched toward the pointer with a spring-like force, and on release handleEvents passes it
 * on by tag. objectTouched is shared state that other managers also set and read.
 */
using UnityEngine;
using Belsadex.Bravetor.Lessons.MH;

namespace Belsadex.Bravetor.Lessons.L10
{
	public class LaundryInteractionManager : MonoBehaviour {

		public MH3Controller    laundryManager;
		public LaundryCloth     objectEnum;
		public GameObject       objectTouched;
		public GameObject       lastObjectTouched;
		public bool             canMove;
		public bool             movingCloth;
		Ray                     ray;
		RaycastHit2D            hit;
		public float            speed = 10;
		public float            damping = 1;
		Vector2                 offset;
		private PhysicsMaterial2D frictionless;
		private PhysicsMaterial2D normal;

		/// <summary>
		/// The materials exist only after Start, so GetPhysicsMaterial returns null until then.
		/// </summary>
		void Start()
		{
			frictionless         = new PhysicsMaterial2D("Frictionless");
			frictionless.friction = 0f;
			frictionless.bounciness = 0f;

			normal          = new PhysicsMaterial2D("Normal");
			normal.friction = 0.5f;
			normal.bounciness = 0.2f;
		}

		void Update()
		{
			doRaycast();   
			handleEvents();

		}

		void FixedUpdate()
		{
			moveCloth();
		}

		public void EnableInteraction()
		{
			canMove = true;
		}

		void doRaycast()
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			hit = Physics2D.Raycast(ray.origin, ray.direction);

			if (hit.collider != null)
			{
				// While something is held, further hits are ignored, so a drag stays on the first
				// object grabbed and offset keeps its grab-time value.
				if (objectTouched != null)
				{
					return;
				}

				if(Input.GetMouseButtonDown(0))
				{
					// offset is the object's position minus the hit point in world space;
					// moveCloth adds it so the grab point follows the pointer.
					offset   = (Vector2) hit.collider.gameObject.transform.position - hit.point;
					checkCollider(hit.collider.gameObject);
				}

				// GetMouseButton is also true on the press frame, so a single press can run both
				// checkCollider and checkCloth.
				if(Input.GetMouseButton(0))
				{
					if (!canMove)
					{
						return;
					}

					offset   = (Vector2) hit.collider.gameObject.transform.position - hit.point;
					checkCloth(hit.collider.gameObject);
				}
			}
		}

		void handleEvents()
		{
			// Si dejo de mover un elemento
			if (Input.GetMouseButtonUp(0))
			{
				if (objectTouched == null)
				{
					return;
				}
				else if(objectTouched.tag == "LaundryCloth" || objectTouched.tag == "LaundrySoap" || objectTouched.tag == "LaundryWashedCloth" || objectTouched.tag == "LaundryWrinkledCloth" || objectTouched.tag == "LaundryIron")
                {
					// Releasing a washed cloth calls CanTend on the washing machine and zeroes the
					// controller's timeSinceStarted.
					if (objectTouched.tag == "LaundryWashedCloth")
					{
						laundryManager.laundryWashingMachineManager.CanTend();
						laundryManager.timeSinceStarted = 0;
					}

					if (objectTouched.tag == "LaundryCloth")
					{
						laundryManager.laundryBasketManager.StartShake();

					}

					if (objectTouched.tag == "LaundryWrinkledCloth")
					{
						// A wrinkled cloth is handed to the pin rope manager and the method
						// returns early, leaving objectTouched and movingCloth as they were.
						laundryManager.laundryPinRopeManager.LeaveCloth(objectTouched);
						return;
					}

					objectTouched = null;
				}else{
					objectTouched = null;
				}
				movingCloth     = false;
			}
		}

        void checkCollider(GameObject hittedGameObject)
		{
			if (hittedGameObject.tag == "LaundryCloth" || hittedGameObject.tag == "LaundryWashedCloth")
			{
				lastObjectTouched = hittedGameObject;
			}
			
			if (hittedGameObject.tag == "LaundryBasketCloth")
			{
				laundryManager.laundryBasketManager.DisableCloth(hittedGameObject, hit.point);
			}

			if (hittedGameObject.tag == "LaundryWashingMachine" && laundryManager.laundryWashingMachineManager.CanStartTending())
			{
				laundryManager.laundryWashingMachineManager.SelectRandomCloth();
			}

			if (hittedGameObject.tag == "LaundryPinnedCloth" && laundryManager.laundryPinRopeManager.clothsToPin == 0 && laundryManager.laundryPinRopeManager.canChooseCloth)
			{
				laundryManager.laundryPinRopeManager.IsCorrect(hittedGameObject);
			}
		}

		void checkCloth(GameObject hittedGameObject)
		{
			if (hittedGameObject.tag == "LaundryCloth" || hittedGameObject.tag == "LaundryWashedCloth" || hittedGameObject.tag == "LaundryWrinkledCloth")
			{
				objectTouched     = hittedGameObject;
				lastObjectTouched = hittedGameObject;
				// Enum.Parse is case-sensitive and throws if the object's name is not a
				// LaundryCloth member name.
				objectEnum        = (LaundryCloth)System.Enum.Parse(typeof(LaundryCloth), hittedGameObject.name);

				if (hittedGameObject.tag == "LaundryCloth")
					laundryManager.laundryWashingMachineManager.StartBlink();

				if (hittedGameObject.tag == "LaundryWashedCloth")
					laundryManager.laundryPinRopeManager.StartBlink();
			}

			if (hittedGameObject.tag == "LaundrySoap")
			{
				// Soap can be picked up only once the washing machine reports zero clothes left.
				if (laundryManager.laundryWashingMachineManager.leftClothes != 0)
					return;

				objectTouched                                   = hittedGameObject;
				// Held items are made non-kinematic so that the forces from moveCloth move them.
				objectTouched.GetComponent<Rigidbody2D>().isKinematic = false;
				objectTouched.transform.localScale              = new Vector3(1f,1f,1f);
				laundryManager.laundryWashingMachineManager.StopSoapBlink();
			}

			if (hittedGameObject.tag == "LaundryIron")
			{
				if (!laundryManager.laundryIroningBoardManager.CanIron())
					return;

				objectTouched                                   = hittedGameObject;
				objectTouched.GetComponent<Rigidbody2D>().isKinematic = false;
				objectTouched.transform.localScale              = new Vector3(1f,1f,1f);
				laundryManager.laundryIroningBoardManager.MovingIron();
			}

			if (hittedGameObject.tag == "LaundryOnButton" && laundryManager.laundryWashingMachineManager.CanStartWashing())
			{
				laundryManager.laundryWashingMachineManager.StopOnBlink();
				laundryManager.laundryWashingMachineManager.StartWashing();
			}
		}

		public PhysicsMaterial2D GetPhysicsMaterial(string name)
		{
			if (name == "frictionless" || name == "Frictionless")
			{
				return frictionless;
			}
			else if (name == "normal" || name == "Normal")
			{
				return normal;
			}

			return null;
		}

		private void moveCloth()
		{
			// With two or more touches, the held object gets no force.
			if (objectTouched == null || Input.touchCount > 1)
			{
				return;
			}

			if (lastObjectTouched != objectTouched)
			{
				lastObjectTouched = objectTouched;
			}

			Vector2 mousePosition = (Vector2) Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The force is a spring toward the pointer plus offset, minus damping on velocity;
            // with the defaults, a gap of (0.5, 0) and a velocity of (2, 0) give (500, 0) minus
            // (200, 0), a force of (300, 0).
            Vector2 moveDirection = (mousePosition - objectTouched.GetComponent<Rigidbody2D>().position)+offset;

			objectTouched.GetComponent<Rigidbody2D>().AddForce((moveDirection * (speed*100)) - (objectTouched.GetComponent<Rigidbody2D>().velocity * (damping*100)));
			// The held object gets the frictionless material on every physics step, and nothing
			// here sets it back.
			objectTouched.GetComponent<Collider2D>().sharedMaterial = frictionless;
		}

		public void DisableInteraction()
		{
			// The held object is made kinematic so it stops under physics before the references
			// are cleared; with nothing held, the call does nothing.
			if (objectTouched != null)
			{
				objectTouched.GetComponent<Rigidbody2D>().isKinematic = true;
				objectTouched         = null;
				lastObjectTouched     = null;
				movingCloth           = false;
			}
		}
	}
}
