using System.Collections;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L1
{
	/// <summary>
	/// The piñata part of the lesson, on the object "Game" beside EatFoodState. A throw of the rope
	/// that swings the piñata at BREAK_SPEED or more breaks it: the rope goes up, the piñata goes away,
	/// the treats fall out and EatFoodState starts the feeding. When the last treat is eaten every
	/// animal is happy, and the lesson leaves as the back button would.
	/// </summary>
	public class BP1Controller : GameController
	{
		private const float BREAK_SPEED = 10f;
		private const float TIME_HAPPY = 3f;

		public PinataAnimal lisa;
		public PinataAnimal cowy;
		public PinataAnimal billy;

		public PinataMover pinataMover;
		/// <summary>
		/// The piñata; it hangs from the body at the end of the rope, whose speed is watched.
		/// </summary>
		public Pinata pinata;
		/// <summary>
		/// The treats inside the piñata, shown when it breaks.
		/// </summary>
		public GameObject foods;

		private EatFoodState _eatFoodState;
		private Rigidbody2D _pinataBody;
		private bool _broken;

		private void Awake()
		{
			_eatFoodState = GetComponent<EatFoodState>();
			_pinataBody = pinata.transform.parent.GetComponent<Rigidbody2D>();
			foods.SetActive(false);
		}

		/// <summary>
		/// The animals' animators are found in their Start, so they are shown one frame later.
		/// </summary>
		private IEnumerator Start()
		{
			yield return null;
			lisa.show();
			cowy.show();
			billy.show();
		}

		private void Update()
		{
			if (_broken || _pinataBody.velocity.magnitude < BREAK_SPEED)
				return;

			_broken = true;
			pinataMover.finish();
			pinata.gameObject.SetActive(false);
			foods.SetActive(true);
			_eatFoodState.initState();
		}

		public IEnumerator allHappyAndFinish()
		{
			foreach (PinataAnimal animal in new[] { lisa, cowy, billy })
			{
				animal.animator.SetTrigger("happy");
			}

			yield return new WaitForSeconds(TIME_HAPPY);

			AppController.GoBack();
		}

		public override void ExitGame()
		{
			_eatFoodState.Exit();
			AppController.GetInstance().ExitGame(true);
		}
	}
}
