/*
 * Lets the player drag laundry items with a physics spring that pulls them towards the pointer.
 * Each frame a 2D raycast finds what is under the pointer: a press sends taps to CheckCollider and
 * a hold picks a draggable item in CheckWashable, storing it in ObjectTouched. FixedUpdate then
 * pushes that body towards the pointer, and a release in HandleEvents drops it and triggers the
 * next step on the basket, machine or pin rope managers. Nothing is picked for dragging until
 * LaundryController calls EnableInteraction during its intro.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Belsadex.Bravetor.Lessons.L22 
{
	public class LaundryInteractionManager : MonoBehaviour
	{
		public LaundryController 	LaundryManager;
		 
		/// <summary>
		/// The item being dragged, or null; while it is set, DoRaycast picks nothing new.
		/// </summary>
		public GameObject			  ObjectTouched;
		public GameObject 		      LastObjectTouched;
		private Ray 				  Ray;
		private RaycastHit2D 		  Hit;
		private Vector2 			  Offset;
		public WashableModel		  ObjectModel;
		
		private PhysicsMaterial2D 	  Frictionless;
		private PhysicsMaterial2D 	  Normal;
		
		/// <summary>
		/// Spring and damping factors for the drag force, each multiplied by 100 in MoveWashable.
		/// </summary>
		public float Speed = 10.0f;
		public float Damping = 1.0f;
		public bool CanMove;
		
		public bool MovingWashable;

		//-----------------------------------------------
		// Setup
		//-----------------------------------------------
		void Start()
		{
			// Create new physics material
			Frictionless = new PhysicsMaterial2D("Frictionless");
			// Materials are created in Start, so GetPhysicsMaterial returns null before Start has
			// run.
			Frictionless.friction = 0;
			Frictionless.bounciness = 0;
			
			Normal = new PhysicsMaterial2D("Normal");
			Normal.friction = 0.5f;
			Normal.bounciness = 0.2f;
		}
		//-----------------------------------------------
		// Update is called once per frame
		//-----------------------------------------------
		void Update()
		{
			DoRaycast();
			HandleEvents();
		}
		
		void FixedUpdate ()
		{
			MoveWashable();
		}
		//-----------------------------------------------
		// Enable interactions
		//-----------------------------------------------
		public void EnableInteraction()
		{
			CanMove = true;
		}
		//-----------------------------------------------
		// Raycast from the pointer position
		//-----------------------------------------------
		private void DoRaycast()
		{
			Ray  = Camera.main.ScreenPointToRay(Input.mousePosition);		
			// Hit is kept in a field because CheckCollider reads Hit.point for basket taps.
			Hit = Physics2D.Raycast(Ray.origin, Ray.direction);
			
			if(Hit.collider != null)
			{
				if (ObjectTouched != null)
					return;
				
				// On the press frame GetMouseButton is also true, so both CheckCollider and
				// CheckWashable run; CheckWashable then keeps running each held frame until it
				// sets ObjectTouched.
				if (Input.GetMouseButtonDown(0))
				{
					Offset = (Vector2) Hit.collider.gameObject.transform.position - (Vector2) transform.InverseTransformPoint(Hit.point);
					
					CheckCollider(Hit.collider.gameObject);
				}

				if (Input.GetMouseButton(0))
				{
					if(!CanMove)
						return;
					
					Offset = (Vector2) Hit.collider.gameObject.transform.position - (Vector2) transform.InverseTransformPoint(Hit.point);
					
					CheckWashable(Hit.collider.gameObject);
				}
			}
		}
		//-----------------------------------------------
		// Handle ups and downs on touch
		//-----------------------------------------------
		private void HandleEvents()
		{
			if(Input.GetMouseButtonUp(0))
			{
				if (ObjectTouched == null)
					return;
					
				if (ObjectTouched.tag == "LaundryCloth" || 
					ObjectTouched.tag == "LaundrySoap" || 
					ObjectTouched.tag == "LaundryWashedCloth" || 
					ObjectTouched.tag == "LaundryWrinkledCloth" || 
					ObjectTouched.tag == "LaundryIron")
				{
					// Releasing a washed cloth allows tending and restarts the controller's shared
					// idle timer.
					if (ObjectTouched.tag == "LaundryWashedCloth")
					{
						LaundryManager.WashingMachineManager.SetCanTend();
						LaundryManager.TimeSinceStarted = 0;
					}
					
					if (ObjectTouched.tag == "LaundryCloth")
					{
						LaundryManager.BasketManager.StartShake();
					}
					
					if(ObjectTouched.tag == "LaundryWrinkledCloth")
					{
						// The wrinkled cloth goes to the pin rope and the method returns early, so
						// ObjectTouched and MovingWashable stay set.
						LaundryManager.PinRopeManager.LeaveWashable(ObjectTouched);
						return;
					}
					
					ObjectTouched = null;
				}else
				{
					ObjectTouched = null;
				}
				
				MovingWashable = false;
			}
		}
		//-----------------------------------------------
		// Check if collided with touched object
		//-----------------------------------------------
		private void CheckCollider(GameObject hittedGameObject)
		{
			if (hittedGameObject.tag == "LaundryCloth" || hittedGameObject.tag == "LaundryWashedCloth")
			{
				LastObjectTouched = hittedGameObject;
			}

			if (hittedGameObject.tag == "LaundryBasketCloth")
			{
				// Hit.point tells the basket where the tap landed.
				LaundryManager.BasketManager.DisableWashable(hittedGameObject, Hit.point);
			}
			
			if (hittedGameObject.tag == "LaundryWashingMachine" && 
				LaundryManager.WashingMachineManager.CanStartTending())
			{
				LaundryManager.WashingMachineManager.SelectRandomCloth();
			}
			
			// Choosing a pinned cloth is only accepted once nothing is left to pin and the rope
			// allows a choice.
			if (hittedGameObject.tag == "LaundryPinnedCloth" && 
				LaundryManager.PinRopeManager.WashablesToPin == 0 && 
				LaundryManager.PinRopeManager.CanChooseWashable)
			{
				LaundryManager.PinRopeManager.IsCorrect(hittedGameObject);
			}
		}
		//-----------------------------------------------
		// Check if collided with movable object
		//-----------------------------------------------
		private void CheckWashable(GameObject hittedGameObject)
		{
			if (hittedGameObject.tag == "LaundryCloth" || 
				hittedGameObject.tag == "LaundryWashedCloth" ||
				hittedGameObject.tag == "LaundryWrinkledCloth")
			{
				ObjectTouched = hittedGameObject;
				LastObjectTouched = hittedGameObject;
				ObjectModel = hittedGameObject.GetComponent<WashableModel>();
				
				if (hittedGameObject.tag == "LaundryCloth")
				{
					LaundryManager.WashingMachineManager.StartBlink();
				}
				
				if(hittedGameObject.tag == "LaundryWashedCloth")
				{
					LaundryManager.PinRopeManager.StartBlink();
				}
			}
			
			// Soap can only be picked once the machine holds every washable, and the iron only
			// when the board allows cleaning; each is switched to a dynamic body so the drag force
			// moves it, and its scale is reset.
			if (hittedGameObject.tag == "LaundrySoap")
			{
				if(LaundryManager.WashingMachineManager.LeftWashables != 0)
					return;
				
				ObjectTouched = hittedGameObject;
				ObjectTouched.GetComponent<Rigidbody2D>().isKinematic = false;
				ObjectTouched.transform.localScale = new Vector3(1f, 1f, 1f);
				LaundryManager.WashingMachineManager.StopSoapBlink();
			}
			
			if (hittedGameObject.tag == "LaundryIron")
			{
				if(!LaundryManager.CleaningBoardManager.CanClean())
					return;
				
				ObjectTouched = hittedGameObject;
				ObjectTouched.GetComponent<Rigidbody2D>().isKinematic = false;
				ObjectTouched.transform.localScale = new Vector3(1f, 1f, 1f);
				LaundryManager.CleaningBoardManager.MovingCleaner();
			}
			
			// The on button is a tap target only: it starts washing but is never dragged.
			if (hittedGameObject.tag == "LaundryOnButton" && 
				LaundryManager.WashingMachineManager.CanStartWashing)
			{
				LaundryManager.WashingMachineManager.StopOnBlink();
				LaundryManager.WashingMachineManager.StartWashing();
			}
		}
		//-----------------------------------------------
		// Return physics2D
		//-----------------------------------------------
		public PhysicsMaterial2D GetPhysicsMaterial(string name)
		{
			// Accepts only the lower-case or capitalised name; any other string gives null.
			if(name == "frictionless" || name == "Frictionless")
			{
				return Frictionless;
			} else if(name == "normal" || name == "Normal")
			{
				return Normal;	
			} else
			{
				return null;
			}
		}
		
		private void MoveWashable()
		{
			// Dragging pauses while more than one finger touches the screen.
			if (ObjectTouched == null || Input.touchCount > 1)
				return;
				
			if (LastObjectTouched != ObjectTouched)
			{
				LastObjectTouched = ObjectTouched;
			}
			
			Vector2 MousePosition =  (Vector2) Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector2 HelperVector = MousePosition - ObjectTouched.GetComponent<Rigidbody2D>().position + Offset;
			
			// Spring-damper force: the pull grows with distance from the pointer and the push-back
			// with velocity. Example: Speed 10 and Damping 1, 0.5 units away and moving at 2 give
			// 0.5 * 1000 - 2 * 100 = 300.
			ObjectTouched.GetComponent<Rigidbody2D>().AddForce(HelperVector * (Speed * 100) - ObjectTouched.GetComponent<Rigidbody2D>().velocity * (Damping * 100));
			// A frictionless material lets the dragged body slide past others without sticking.
			ObjectTouched.GetComponent<Collider2D>().sharedMaterial = Frictionless;
		}
		//-----------------------------------------------
		// Restart dragging and physics behaviour on touched object
		//-----------------------------------------------
		public void DisableInteraction()
		{
			// Does nothing when nothing is held; otherwise freezes the item as a kinematic body
			// and clears all drag state.
			if(ObjectTouched != null)
			{
				ObjectTouched.GetComponent<Rigidbody2D>().isKinematic = true;
				ObjectTouched = null;
				LastObjectTouched = null;
				MovingWashable = false;
			}
		}
	}
}
