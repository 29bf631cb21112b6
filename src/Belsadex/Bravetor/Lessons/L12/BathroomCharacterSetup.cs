/*
 * Holds the character's animator, mouth, bubble and offset references for the bathroom scene. In
 * Awake it finds the GameObject named "Manager" and, if that object has an MH4Controller, stores
 * the controller and registers itself as its characterSetup.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L12
{
	public class BathroomCharacterSetup : MonoBehaviour
	{
		private MH4Controller bathroomManager;
		public Animator animator;
		public GameObject mouth;
		public Transform mouthPosition;
		public Material mouthMaterial;
		public GameObject bubbles;
		public Vector3 offsetGlass;
		public float offsetCharacterShower;
		public float offsetCharacterDry;
		public Collider2D spongeCollider;
		
		private void Awake()
		{
			GameObject manager = GameObject.Find("Manager");
			if (manager.GetComponent<MH4Controller>()) 
			{
				bathroomManager = manager.GetComponent<MH4Controller>();
				bathroomManager.characterSetup = this;
			}
		}
	}
}
