/*
 * Runs the drying step of the bathroom scene and slides objectsToShow in and out the same way as
 * the brush manager. The drying flag is turned on from outside; while it is on, dryerCheck loops
 * the dryer sound, chooses the character's animation and the dryer's facing from the side of x = 0
 * the dryer is on, and tilts the dryer from its y. timeCheck adds up drying time, and at six
 * seconds it marks the character fluffy, gives the reward, sends three messages to the game
 * manager and returns to the menu four seconds later. NotDrying stops the sounds when the dryer is
 * let go.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;
using Belsadex.Bravetor.Lessons.MH;
using System.Collections;

namespace Belsadex.Bravetor.Lessons.L12
{
	public class BathroomDryerManager : MonoBehaviour
	{
		public MH4Controller bathroomManager;
		
		public GameObject dryer;
		
		public ObjectsToShow[] objectsToShow; 
		
		public bool drying;
		public bool isFluffy;
		
		private ObjectState objectState = ObjectState.none;
		
		/// <summary>
		/// Drying seconds across all drags. It is not cleared when drying stops, only when the
		/// character turns fluffy.
		/// </summary>
		private float timeToFluffy;
		
		private float startTime;
		
		[Serializable]
		public class ObjectsToShow
		{
			[HideInInspector]
			public string objectName;
			
			public GameObject gameObject;
			
			public Vector2 minLimit;
			public Vector2 maxLimit;
		}
		
		private enum ObjectState
		{
			showing,
			hiding,
			none,
		}
		
		[ContextMenu("·Debug - Show Objects·")]
		public void ShowObjects()
		{
			objectState = ObjectState.showing;
			
			startTime = Time.timeSinceLevelLoad;
		}
		
		[ContextMenu("·Debug - Hide Objects·")]
		public void HideObjects()
		{
			objectState = ObjectState.hiding;
			
			startTime = Time.timeSinceLevelLoad;
		}
		
		private void checkObjects()
		{
			if (objectState == ObjectState.showing) 
			{
				for ( int i = 0 ; i < objectsToShow.Length ; i++)
				{
					objectsToShow[i].gameObject.transform.localPosition = Vector3.Lerp(objectsToShow[i].gameObject.transform.localPosition, objectsToShow[i].maxLimit, Time.timeSinceLevelLoad - startTime);
				}
			}
			
			if (objectState == ObjectState.hiding) 
			{
				for ( int i = 0 ; i < objectsToShow.Length ; i++)
				{
					objectsToShow[i].gameObject.transform.localPosition = Vector3.Lerp(objectsToShow[i].gameObject.transform.localPosition, objectsToShow[i].minLimit, Time.timeSinceLevelLoad - startTime);
				}
			}
		}
		
		private void checkLimit()
		{
			for ( int i = 0 ; i < objectsToShow.Length ; i++)
			{
				if ((Vector2)objectsToShow[i].gameObject.transform.localPosition == objectsToShow[i].maxLimit) 
				{
					objectState = ObjectState.none;
				}
			}
		}
		
		private void dryerCheck()
		{
			if (!drying) 
			{
				return;
			}
			
			if (!isFluffy) 
			{
				// Starts the looping dryer sound only when no sound named "dryer" exists, so it is
				// not restarted every frame.
				if (AudioEngine.GetSound("dryer") == null) 
				{
					AudioEngine.Sound("Game/11B", "dryer", ".wav").Loop(true).Play();
				}
			}
			
			
			// Left of x = 0 the character gets DryRight and the dryer keeps its unmirrored facing.
			// On the right it gets DryLeft and is turned 180 degrees about y. A trigger is skipped
			// while the base layer state carries the opposite tag, and nothing is triggered once
			// the character is fluffy.
			if (dryer.transform.position.x < 0f) 
			{
				if ( !bathroomManager.characterSetup.animator.GetCurrentAnimatorStateInfo(0).IsTag("DryLeft") && !isFluffy) 
				{
					bathroomManager.characterSetup.animator.SetTrigger("DryRight");
					dryer.transform.eulerAngles = new Vector3(0 ,0 , 0);
				}
			}
			
			else 
			{
				if (!bathroomManager.characterSetup.animator.GetCurrentAnimatorStateInfo(0).IsTag("DryRight") && !isFluffy) 
				{
					bathroomManager.characterSetup.animator.SetTrigger("DryLeft");
					dryer.transform.eulerAngles = new Vector3(0 ,180 , 0);
				}
			}
			
			// Tilt depends on height: 30 degrees below y = 0 and 320 (that is, -40) above. The y
			// angle set above is kept.
			if (dryer.transform.position.y < 0f) 
			{
				dryer.transform.eulerAngles = new Vector3(0, dryer.transform.eulerAngles.y , 30f);
			}
			else 
			{
				dryer.transform.eulerAngles = new Vector3(0, dryer.transform.eulerAngles.y , 320f);
			}
		}
		
		private void timeCheck()
		{
			if (!drying) 
			{
				return;
			}
			
			timeToFluffy += Time.deltaTime;
			
			if (bathroomManager.animal == Character.Lisa && !isFluffy) 
			{
				AudioEngine.Sound("Animations/Lisa/Shower", "Lisa", ".wav").Loop(true).Play();
			}
			
			// isFluffy blocks this branch from then on, so the reward, messages and menu coroutine
			// happen only once.
			if (timeToFluffy >= 6f && !isFluffy) 
			{
				AudioEngine.StopSound("dryer");
				
				timeToFluffy = 0;
				
				isFluffy = true;
				
				bathroomManager.characterSetup.animator.SetTrigger("Fluffy");
				bathroomManager.markerManager.RewardEarned(2, false);
				
				bathroomManager.SendMessageToGameManager("Correct");
				bathroomManager.SendMessageToGameManager("FinishObjective");
				bathroomManager.SendMessageToGameManager("FinishLesson");
				
				StartCoroutine(goToMenu());
			}
			
		}
		
		private IEnumerator goToMenu()
		{
			// Shows the final marker, waits four seconds of scaled time, then calls the
			// controller's backButton.
			bathroomManager.markerManager.ShowMarkerFinal();
			
			yield return new WaitForSeconds(4f);
			
			bathroomManager.backButton();
		}
		
		public void NotDrying()
		{
			bathroomManager.bathroomDryerManager.drying = false;
			
			AudioEngine.StopSound("dryer");
			// The key is the character enum's name, which matches the "Lisa" sound started in
			// timeCheck when the character is Lisa.
			AudioEngine.StopSound(bathroomManager.animal.ToString());
			
			if (!isFluffy) 
			{
				bathroomManager.characterSetup.animator.SetTrigger("Wet2");
			}
		}
		
		[ContextMenu("Name - Array")]
		private void nameArray()
		{
			for ( int i = 0 ; i < objectsToShow.Length ; i++)
			{
				objectsToShow[i].objectName = objectsToShow[i].gameObject.name;
			}
		}
		
		[ContextMenu("·Warning - Fill Max Limit·")]
		private void maxLimitArray()
		{
			for ( int i = 0 ; i < objectsToShow.Length ; i++)
			{
				objectsToShow[i].maxLimit = objectsToShow[i].gameObject.transform.localPosition; 
			}
		}
		
		[ContextMenu("·Warning - Fill Min Limit·")]
		private void minLimitArray()
		{
			for ( int i = 0 ; i < objectsToShow.Length ; i++)
			{
				objectsToShow[i].minLimit = objectsToShow[i].gameObject.transform.localPosition; 
			}
		}
		
		[ContextMenu("·Reposition - Min Limit·")]
		private void repositionObjectsMinLimit()
		{
			for ( int i = 0 ; i < objectsToShow.Length ; i++)
			{
				objectsToShow[i].gameObject.transform.localPosition = objectsToShow[i].minLimit;
			}
		}
		
		[ContextMenu("·Reposition - Max Limit·")]
		private void repositionObjectsMaxLimit()
		{
			for ( int i = 0 ; i < objectsToShow.Length ; i++)
			{
				objectsToShow[i].gameObject.transform.localPosition = objectsToShow[i].maxLimit;
			}
		}
		
		
		
		/// <summary>
		/// Movement runs first, then the dryer pose, then the limit check, then the drying timer.
		/// </summary>
		private void Update()
		{
			checkObjects();
			
			dryerCheck();
			
			checkLimit();
			
			timeCheck();
		}
		
	}
}
