/*
 * Turns mouse input into the use of bathroom tools. Update raycasts under the pointer. A press
 * stores the grab offset and remembers brush, glass or fried-food hits. While the button is held
 * and canMove is true, checkObjects claims the hit object by its tag, makes it non-kinematic and
 * starts its effect: brushing, shower particles and spring, or drying. FixedUpdate drags the held
 * object, and mouseUp releases it by tag and tells the shower or dryer manager. Other managers are
 * reached through bathroomManager.
 */
using System;
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Lessons.MH;

namespace Belsadex.Bravetor.Lessons.L12
{
	public class BathroomInteractionManager : MonoBehaviour
	{
		public MH4Controller bathroomManager;
		
		public MH.BathroomObjects objectEnum = new MH.BathroomObjects();
		
		public GameObject objectTouched;
		
		public GameObject lastObjectTouched;
		
		public SpringJoint2D spring;
		
		public float speed = 2.0f;
		
		public float damping = 1.0f;
		
		/// <summary>
		/// Blocks only the held-button path in doRaycast. A new press still records the offset and
		/// lastObjectTouched.
		/// </summary>
		public bool canMove = true;
		
		public bool movingObjects;
		
		/// <summary>
		/// Grabbed object's position minus the hit point, so the object stays under the pointer at
		/// the spot where it was grabbed.
		/// </summary>
		private Vector2 offset;
		
		private RaycastHit2D hit;
		
		private PhysicsMaterial2D frictionless;
		
		private PhysicsMaterial2D normal;
		
		
		
		private void Start()
		{
			// Built at Start. The frictionless material is given to an object dragged by force.
			frictionless = new PhysicsMaterial2D("Frictionless");
			frictionless.friction = 0;
			frictionless.bounciness = 0;
			
			normal = new PhysicsMaterial2D("Normal");
			normal.friction = 0.5f;
			normal.bounciness = 0.2f;
		}
		
		private void Update()
		{
			doRaycast();
			
			mouseUp();
		}
		
		private void FixedUpdate()
		{
			moveObjects();
		}
		
		
		private void doRaycast()
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			hit = Physics2D.Raycast(ray.origin, ray.direction);
			
			if (hit.collider != null) 
			{
				// While something is held, new hits are ignored, so checkObjects only runs when
				// nothing is held.
				if (objectTouched != null) 
				{
					return;
				}
				
				if (Input.GetMouseButtonDown(0)) 
				{
					// offset is added to the drag target in moveObjects. It is the hit object's
					// position minus the hit point in world space.
					offset = (Vector2)hit.collider.gameObject.transform.position - hit.point;
					
					checkCollider(hit.collider.gameObject);
				}
				
				if (Input.GetMouseButton(0)) 
				{				
					if (!canMove) 
					{
						return;
					}
					
					offset = (Vector2)hit.collider.gameObject.transform.position - hit.point;
					
					checkObjects(hit.collider.gameObject);
				}
				
			}
		}
		
		private void mouseUp()
		{
			if (Input.GetMouseButtonUp(0)) 
			{
				if (objectTouched == null) 
				{
					return;
				}
				
				// Each tag is released differently: brush and glass are just dropped, the shower
				// also stops its particles, the dryer and hair brush stop drying, and the sponge
				// returns to kinematic.
				if (objectTouched.tag == "BathroomBrush") 
				{
					AudioEngine.StopSound("tooth");
				}
				
				if (objectTouched.tag == "BathroomBrush" || objectTouched.tag == "BathroomGlass") 
				{
					objectTouched = null;
					spring = null;
				}
				
				else if (objectTouched.tag == "BathroomShower") 
				{
					bathroomManager.bathroomShowerManager.DisableParticleEmission();
					
					spring = null;
					movingObjects = false;
					objectTouched = null;
				}
				else if (objectTouched.tag == "BathroomDryer" || objectTouched.tag == "BathroomHairBrush") 
				{
					objectTouched = null;
					spring = null;
					
					bathroomManager.bathroomDryerManager.NotDrying();
				}
				else if (objectTouched.tag == "BathroomSponge")
				{
					objectTouched.GetComponent<Rigidbody2D>().isKinematic = true;
					objectTouched = null;
					
					bathroomManager.bathroomShowerManager.adjust = true;
					
					// The sponge is finished once the soaped distance reaches 1.5 and its voice
					// has not played. spongeVoice makes this happen only once.
					if (bathroomManager.spongeListener.distanceSoaped >= 1.5f && !bathroomManager.bathroomShowerManager.spongeVoice ) 
					{
						bathroomManager.bathroomShowerManager.spongeFinish = true;
						bathroomManager.bathroomShowerManager.spongeFinished();
						bathroomManager.bathroomShowerManager.spongeVoice = true;
					}
				}
			}
		}
		
		private void checkCollider(GameObject hittedGameObject)
		{
			if (hittedGameObject.tag == "BathroomBrush" || hittedGameObject.tag == "BathroomGlass" || hittedGameObject.tag == "KitchenFoodFried") 
			{
				lastObjectTouched = hittedGameObject;
			}
		}
		
		public void EnableInteraction()
		{
			canMove = true;
		}
		
		/// <summary>
		/// Clears the held object and spring, so moveObjects stops dragging at the next physics
		/// step, and stops new grabs until EnableInteraction.
		/// </summary>
		public void DisableInteraction()
		{
			canMove = false;
			
			movingObjects = false;
			
			if (!objectTouched) 
			{
				return;
			}
			
			objectTouched = null;
			
			if (spring != null) 
			{
				spring = null;
			}
		}
		
		public void checkObjects(GameObject hittedGameObject)
		{
			if (hittedGameObject.tag == "BathroomBrush") 
			{
				AudioEngine.StopSound(bathroomManager.animal.ToString());
				
				if (objectTouched == null) 
				{
				   objectTouched = hittedGameObject;
					lastObjectTouched = hittedGameObject;
					
					// Enum.Parse throws an ArgumentException unless the brush GameObject's name
					// matches a BathroomObjects member exactly.
					objectEnum = (MH.BathroomObjects)Enum.Parse(typeof(MH.BathroomObjects) , hittedGameObject.name);
				}
				
				objectTouched.GetComponent<Rigidbody2D>().isKinematic = false;
				
				if (!bathroomManager.glassListener.drinking) 
				{
					// The Brushing trigger is set only when the glass is not being used for
					// drinking and the animator is not already in a Brushing-tagged state.
					if (!bathroomManager.characterSetup.animator.GetCurrentAnimatorStateInfo(0).IsTag("Brushing")) 
					{
						bathroomManager.characterSetup.animator.SetTrigger("Brushing");
					}
				}
			}
			
			// The glass can only be taken when the tap manager allows it. Otherwise nothing is
			// held and this check repeats every frame.
			if (hittedGameObject.tag == "BathroomGlass" && bathroomManager.bathroomTapManager.canMoveGlass) 
			{
			    objectTouched = hittedGameObject;
				lastObjectTouched = hittedGameObject;
				
				objectTouched.GetComponent<Rigidbody2D>().isKinematic = false;
			}
			
			if (hittedGameObject.tag == "BathroomSponge") 
			{
			    objectTouched = hittedGameObject;
				lastObjectTouched = hittedGameObject;
				
				objectTouched.GetComponent<Rigidbody2D>().isKinematic = false;
				
				// A high sorting order draws the held sponge above sprites with lower orders.
				objectTouched.GetComponent<SpriteRenderer>().sortingOrder = 120;
				
				bathroomManager.bathroomShowerManager.adjust = false;
			}
			
			if (hittedGameObject.tag == "BathroomShower") 
			{
				AudioEngine.Sound( "Game/08B" , string.Empty , ".wav" ).Play();

				if (!bathroomManager.characterSetup.animator.GetCurrentAnimatorStateInfo(0).IsTag("Wet")) 
				{
					AudioEngine.StopSound(bathroomManager.animal.ToString());
					
					bathroomManager.characterSetup.animator.SetTrigger("Wet");
					
				}
				
				bathroomManager.bathroomShowerManager.EnableParticleEmission();
				
				objectTouched = hittedGameObject;
				lastObjectTouched = hittedGameObject;
				
				if (spring == null) 
				{
					// Only the shower supplies a spring. A spring switches moveObjects to moving
					// the transform directly.
					spring = objectTouched.GetComponent<SpringJoint2D>();
				}
				
				objectTouched.GetComponent<Rigidbody2D>().isKinematic = false;
			}
			
			if (hittedGameObject.tag == "BathroomDryer") 
			{
				objectTouched = hittedGameObject;
				lastObjectTouched = hittedGameObject;
				
				objectTouched.GetComponent<Rigidbody2D>().isKinematic = false;
				
				bathroomManager.bathroomDryerManager.drying = true;
				
				bathroomManager.bathroomDryerManager.dryer.gameObject.GetComponent<EnhancementShake>().enabled = false;
				
				if (!bathroomManager.bathroomDryerManager.isFluffy) 
				{
					AudioEngine.StopSound(bathroomManager.animal.ToString());
				}
			}
			
			// The hair brush also sets drying, so it adds to the time needed to become fluffy.
			if (hittedGameObject.tag == "BathroomHairBrush") 
			{
				bathroomManager.bathroomDryerManager.drying = true;
				
				bathroomManager.bathroomDryerManager.dryer.gameObject.GetComponent<EnhancementShake>().enabled = false;
				
				objectTouched = hittedGameObject;
				lastObjectTouched = hittedGameObject;
				
				objectTouched.GetComponent<Rigidbody2D>().isKinematic = false;
			}
			
		}
		
		private void moveObjects()
		{
			// Dragging pauses while more than one touch is down.
			if (objectTouched == null || Input.touchCount > 1) 
			{
				return;
			}
			
			if (lastObjectTouched != objectTouched) 
			{
				lastObjectTouched = objectTouched;
			}
			
			var mousePos = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			// Distance from the body to the pointer plus the grab offset. An object at (0,0)
			// grabbed at (0.5,0) has offset (-0.5,0), so with the pointer at (2,0) its target is
			// (1.5,0).
			Vector2 vectorToTarget = mousePos - objectTouched.GetComponent<Rigidbody2D>().position + offset;
			
			if (spring == null) 
			{
				// Spring-damper push: speed*100 times the distance minus damping*100 times the
				// velocity. With the defaults, distance (1,0) and velocity (3,0) give a force of
				// 200 - 300 = -100 on x.
				objectTouched.GetComponent<Rigidbody2D>().AddForce(vectorToTarget * speed * 100f - objectTouched.GetComponent<Rigidbody2D>().velocity * damping * 100f);
				objectTouched.GetComponent<Collider2D>().sharedMaterial = frictionless;
				}
			
			if (spring != null) 
			{
				// Inside FixedUpdate, deltaTime is the fixed step, so at 0.02 s the shower moves
				// 20% of the way to the pointer each step. It is clamped to x in [-8.5, 6.5] and y
				// in [5, 8.5], with z at 0.
				objectTouched.transform.position = new Vector3(Mathf.Clamp(Mathf.Lerp(objectTouched.transform.position.x, mousePos.x, Time.deltaTime * 10), -8.5f , 6.5f), Mathf.Clamp(Mathf.Lerp(objectTouched.transform.position.y, mousePos.y, Time.deltaTime * 10), 5f , 8.5f) , 0);
			}
		}
		
	}
}
