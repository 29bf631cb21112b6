/*
 * Drives one dropped toy in a level where the player steers by tilting the device. Each frame it
 * writes the global Physics2D.gravity from the accelerometer, so every 2D body in the scene is
 * affected. Upward gravity is limited by a time budget. When the toy enters a trigger tagged
 * "Collision Finish Desert", the first such hit reports a column and a correctness flag to
 * SI2Controller.finish. Collisions play a sound chosen by toy type.
 */
namespace Belsadex.Bravetor.Lessons.L3
{
	using Core.Audio;
	using Belsadex.Bravetor.Lessons.SI;
	using UnityEngine;

	public class Toy : MonoBehaviour
	{
		private const float MAX_INVERSE_TIME = 1.5f;

		// Writing
		private float maxInverseGravity;

		public bool allowMove;

		public EToys type;

		public bool finished;

		// Propieties
		public bool isCorrect
		{
			get;
			set;
		}

		/// <summary>
		/// Set layer to ignore raycast collision
		/// </summary>
		private void Awake()
		{
			// Keeps the toy out of raycasts, so the drag code cannot pick it.
			transform.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
		}

		private void OnEnable()
		{
			this.maxInverseGravity = 0;
		}

		private void OnTriggerEnter2D(Collider2D collider2D)
		{
			if (collider2D.gameObject.tag == "Collision Finish Desert" && !finished)
			{
				finished = true;
				int colliderDesert = 0;
				// Maps the trigger's name to column 0, 1 or 2. Any other name leaves 0.
				switch (collider2D.gameObject.name)
				{
					case "Collision Left":
						colliderDesert = 0;
						break;
					case "Collision Middle":
						colliderDesert = 1;
						break;
					case "Collision Right":
						colliderDesert = 2;
						break;
				}

				// Correctness comes from SI2Controller's own fields, not from this toy's
				// isCorrect.
				bool isTheCorrectToy = (SI2Controller.instance.toyCorrect == SI2Controller.instance.toy);
				SI2Controller.instance.finish(isTheCorrectToy, colliderDesert);
			}
		}

		public void OnCollisionEnter2D(Collision2D collision2D)
		{
			// Very soft contacts, below 0.2 relative speed, make no sound.
			if (collision2D.relativeVelocity.magnitude < 0.2f)
			{
				return;
			}
			
			string s = string.Empty;
			if (this.type == EToys.ball)
			{
				s = "Game/bearDollHit";
			} 
			else if (this.type == EToys.bike)
			{
				s = "Game/bikeHit";
			} 
			else if (this.type == EToys.doll)
			{
				s = "Game/bearDollHit";
			} 
			else if (this.type == EToys.teddy)
			{
				s = "Game/bearDollHit";
			} 
			else if (this.type == EToys.train)
			{
				s = "Game/trainHit";
			}
			AudioEngine.Sound(s, string.Empty, string.Empty).Play();
		}

		private void Update()
		{
			this.controlUpdate();
		}

		public void restart(bool left)
		{
			this.allowMove = true;

			// Disabling the component stops Update, so gravity is no longer driven from the tilt
			// until it is enabled again.
			this.enabled = false;

			// Spawn point above the playfield, on the left or right side at x = -1.85 or 1.85.
			this.transform.position = new Vector3(left ? -1.85f : 1.85f, 11.3f, 0);
			GetComponent<Rigidbody2D>().isKinematic = true;

			this.transform.eulerAngles = Vector3.zero;
		}

		private void controlUpdate()
		{
			Vector3 gravity = Input.acceleration * 10;

			// Upward gravity drains the budget by deltaTime, or by deltaTime times the tilt when
			// it is above 1. At tilt 3 a full 1.5 budget lasts 0.5 s, and once the budget is below
			// zero, y is forced to -2.
			if (gravity.y > 0)
			{
				if (this.maxInverseGravity < 0)
				{
					gravity.y = -2;
				}
				else
				if (gravity.y > 1)
				{
					this.maxInverseGravity -= Time.deltaTime * gravity.y;
				}
				else
				{
					this.maxInverseGravity -= Time.deltaTime;
				}
			}
			else
			{
				this.maxInverseGravity += Time.deltaTime;
				if (this.maxInverseGravity > MAX_INVERSE_TIME)
				{
					this.maxInverseGravity = MAX_INVERSE_TIME;
				}

				gravity.y = -2;
			}

			if (!this.allowMove)
			{
				gravity.x = 0;
			}

			Physics2D.gravity = gravity;
		}

		public int getNumColumn()
		{
			if (transform.position.x < -1.5f)
				return 0;

			// Columns split at x = ±1.5; e.g. a spawn at x = -1.85 gives 0 and x = 0 gives 1.
			return (transform.position.x > 1.5f ? 2 : 1);
		}

		private void enableCanDrop(){
		}
	}
}
