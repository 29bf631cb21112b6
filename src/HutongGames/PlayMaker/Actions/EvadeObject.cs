/*
 * Each frame, eases evadeObject sideways away from objectToEvade while the two are closer than
 * distanceLimit on x. On entering the state it stores the starting target and the left and right
 * screen edges in world space, and only their x values are used. With onScreenLimitGoToOtherSide
 * set, coming within 1.5 units of an edge tweens the object to 4 units inside the opposite edge
 * over 0.3 seconds. Tweens carry the id "Evade" so that OnExit and a new jump can kill them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HutongGames.PlayMaker;
using Belsadex;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Belsadex Effects")]
	public class EvadeObject : FsmStateAction
	{
		public FsmGameObject objectToEvade;
		public FsmGameObject evadeObject;
		public float distanceX;
		public float distanceLimit;
		public bool onScreenLimitGoToOtherSide;
		public bool useCenterObjectToEvade;

		private Vector2 targetPosition;
		private Vector2 leftLimit;
		private Vector2 rightLimit;
		/// <summary>
		/// True while the edge tween runs, so the Lerp in Evade doesn't pull against the tween.
		/// </summary>
		private bool goingToOtherSideX;
		
		public override void OnEnter()
		{
			goingToOtherSideX = false;
			targetPosition = evadeObject.Value.transform.position;
			leftLimit = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
			rightLimit = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height/2, 0));
		}

		public override void OnUpdate()
		{
			EvadeX();
			EvadeY();
			Evade();
		}

		public override void OnExit()
		{
			DOTween.Kill("Evade");
		}

		void EvadeX()
		{
			// This runs on every frame the objects are close, so targetPosition moves another
			// distanceX each frame until the gap reaches distanceLimit.
			if (Mathf.Abs(objectToEvade.Value.transform.position.x - evadeObject.Value.transform.position.x) < distanceLimit)
			{
				Vector2 colliderCenter = Vector2.zero;
				if (useCenterObjectToEvade)
				{
					colliderCenter = objectToEvade.Value.GetComponent<Renderer>().bounds.center; // get center of object to evade
				}
				else
				{
					colliderCenter = objectToEvade.Value.transform.position; // get center of object gameobject
				}
				// The target moves away from colliderCenter, to the side the evading object is on.
				if (evadeObject.Value.transform.position.x > colliderCenter.x)
				{
					targetPosition += new Vector2(distanceX, 0);
				}
				else
				{
					targetPosition -= new Vector2(distanceX, 0);
				}
			}
		}

		void EvadeY()
		{

		}
			
		void Evade()
		{
			if(!goingToOtherSideX){
				// At 60 fps, t is about 0.1, so the object covers about a tenth of the remaining
				// gap each frame. Because targetPosition is a Vector2, z also eases toward 0.
				evadeObject.Value.transform.position = Vector3.Lerp(evadeObject.Value.transform.position, targetPosition, Time.deltaTime*6f);
			}
			if (onScreenLimitGoToOtherSide)
			{
				Vector2 finalPosition = Vector2.zero;
				if (Mathf.Abs(evadeObject.Value.transform.position.x - leftLimit.x) < 1.5f)
				{
					DOTween.Kill("Evade");
					// finalPosition.y is 0 here. Only x is tweened, and the completion moves the
					// target to the new x while keeping its y.
					finalPosition = new Vector2(rightLimit.x - 4f, finalPosition.y);
					goingToOtherSideX = true;
					evadeObject.Value.transform.DOMoveX(finalPosition.x, 0.3f).SetId("Evade").OnComplete(() => { targetPosition = new Vector2(finalPosition.x, targetPosition.y); goingToOtherSideX = false; });
				}
				else if (Mathf.Abs(evadeObject.Value.transform.position.x - rightLimit.x) < 1.5f)
				{
					DOTween.Kill("Evade");
					finalPosition = new Vector2(leftLimit.x + 4f, finalPosition.y);
					evadeObject.Value.transform.DOMoveX(finalPosition.x, 0.3f).SetId("Evade").OnComplete(() => { targetPosition = new Vector2(finalPosition.x, targetPosition.y); goingToOtherSideX = false; });
					goingToOtherSideX = true;
				}
			}
		}
	}
}
