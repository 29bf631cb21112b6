/*
 * Handles pointer input in the bedroom scene. Each frame it raycasts from the mouse into 2D
 * colliders. A press dispatches taps on the radio, lamp or toys to the managers reached through
 * bedroomManager. Holding the button grabs the object named "Blanket" or a BedroomToy into
 * objectTouched, which other scripts read. FixedUpdate pulls a grabbed toy toward the pointer with
 * a damped spring force and a frictionless material. Release restores the material, stops sounds
 * of waiting animals and asks the shelf to check the toy.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L8 
{
    public class BedroomInteractionManager : MonoBehaviour {

		public MH2Controller bedroomManager;

		public float speed = 2f; // The suspension spring.
        public float damping = 1.0f; // Dampening for the suspension spring.

		/// <summary>
		/// The object currently held. Null means nothing is grabbed. BedroomBlanketManager compares
		/// it with its blankets and clears it when a blanket is done.
		/// </summary>
		public GameObject objectTouched;
		public GameObject lastObjectTouched;

		public bool movingObjects;

		Vector2 offset;
		RaycastHit2D hit;

		PhysicsMaterial2D frictionless;
		PhysicsMaterial2D normal;

		public bool canMove = true;


		void Start()
		{
			frictionless = new PhysicsMaterial2D("Frictionless");
			frictionless.friction = 0f;
			frictionless.bounciness = 0f;
			
			normal = new PhysicsMaterial2D("Normal");
			normal.friction = 0.5f;
			normal.bounciness = 0.2f;
		}
		
		void Update ()
		{

			shootRaycast ();

			mouseUp ();


		}

		void FixedUpdate()
		{
			moveObjects();
		}

		void shootRaycast()
		{
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			hit = Physics2D.Raycast(ray.origin, ray.direction);

			if(hit.collider != null)
			{
				// Once something is held, no new grab or tap is processed, so the grab offset
				// stays fixed at its first value.
				if(objectTouched != null)
				{
					return;
				}

				if(Input.GetMouseButtonDown (0))
				{
					offset = (Vector2)hit.collider.gameObject.transform.position - hit.point;
					checkCollider(hit.collider.gameObject);
				}

				if(Input.GetMouseButton (0))
				{
					// With canMove false, holding does not grab, but a press still reaches
					// checkCollider, where toy taps are handled.
					if(!canMove)
					{
						return;
					}
					offset = (Vector2)hit.collider.gameObject.transform.position - hit.point;
					checkObjects(hit.collider.gameObject);
				}

			}

		}

		
		void mouseUp()
		{

			if(Input.GetMouseButtonUp (0)){

				// Release does nothing unless an object was grabbed.
				if(objectTouched == null)
				{
					return;
				}


				if(objectTouched.tag == "BedroomToy")
				{
					objectTouched.GetComponent<Collider2D>().sharedMaterial = normal;
					// Animators are indexed by the animal index, so the two lists line up entry by
					// entry.
					for(int i = 0; i < bedroomManager.animals.Count; i++)
					{
						if(bedroomManager.animators[i].GetCurrentAnimatorStateInfo(0).IsTag("Waiting"))
						{

							UtilSound.StopSoundID(bedroomManager.animals[i].ToString());
						}
					}

					bedroomManager.bedroomShelfManager.CheckToy();
				}

				objectTouched = null;

			}

		}

		void checkCollider(GameObject hittedGameObject)
		{

			if(hittedGameObject.tag == "BathroomBrush" || 
			   hittedGameObject.tag == "BathroomGlass" || 
			   hittedGameObject.tag == "KitchenFoodFried")
			{
				lastObjectTouched = hittedGameObject;
			}

			if(hittedGameObject.tag == "BedroomRadio")
			{
				bedroomManager.bedroomRadioManager.RadioInteraction();
			}

			if(hittedGameObject.tag == "BedroomLamp")
			{
				bedroomManager.bedroomLampManager.LightInteraction();
			}

			// Toy taps while movement is disabled still check whether it is the correct toy and
			// play the pick sound.
			if(hittedGameObject.tag == "BedroomToy" && !canMove)
			{
				bedroomManager.IsCorrectToy(hittedGameObject);
				UtilSound.PlaySound("Game/04BE",".wav");
				
			}
		}


		public void EnableInteraction()
		{
			canMove = true;
		}

		public void DisableInteraction()
		{
			canMove = false;
			movingObjects = false;
			
			if(!objectTouched)
				return;
			
			objectTouched = null;
			
		}

		public void checkObjects(GameObject hittedGameObject)
		{

            // The blanket is grabbed by name, not by tag, and only recorded. BedroomBlanketManager
            // handles its dragging and moveObjects skips it.
            if (hittedGameObject.name == "Blanket")
            {
                objectTouched = hittedGameObject;
                lastObjectTouched = hittedGameObject;
            }



			if(hittedGameObject.tag == "BedroomToy")
			{
				objectTouched = hittedGameObject;
				lastObjectTouched = hittedGameObject;
				// Making the body non-kinematic lets the spring force in moveObjects move it.
				objectTouched.GetComponent<Rigidbody2D>().isKinematic = false;
				bedroomManager.IsCorrectToy(hittedGameObject);
				UtilSound.PlaySound("Game/04BE",".wav");

			}
		}

		
		void moveObjects()
		{
			// A second touch suspends dragging for that physics step.
			if(objectTouched == null || Input.touchCount > 1)
				return;
			
			
			if(lastObjectTouched != objectTouched)
			{
				lastObjectTouched = objectTouched;
			}

			if(objectTouched.name == "Blanket")
			{
				return;
			}
			
			Vector2 origin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Target is the pointer plus the grab offset, so the touched point follows the finger.
			// direction is target minus body position.
			Vector2 direction = origin - objectTouched.GetComponent<Rigidbody2D>().position + offset;
			// Damped spring: with speed 2 and damping 1, the force is 200 × direction minus 100 ×
			// velocity, so the body settles on the target instead of oscillating.
			objectTouched.GetComponent<Rigidbody2D>().AddForce(direction * (speed * 100) - (objectTouched.GetComponent<Rigidbody2D>().velocity * (damping * 100)));
			
			
			objectTouched.GetComponent<Collider2D>().sharedMaterial = frictionless;
			

		}




		
		
	}
}
