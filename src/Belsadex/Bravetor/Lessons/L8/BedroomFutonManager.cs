/*
 * Slides a set of objects between per-object minLimit and maxLimit local positions. ShowObjects
 * and HideObjects set the direction and restart a timer, and Update eases the objects there each
 * frame. ContextMenu entries let an editor user capture the limits from the current positions,
 * snap objects to them, or name the entries.
 */
using UnityEngine;

namespace Belsadex.Bravetor.Lessons.L8 
{
    public class BedroomFutonManager : MonoBehaviour {

		public MH2Controller bedroomManager;

		/// <summary>
		/// The movement mode read by checkObjects. Only checkLimit returns it to none, and only
		/// from showing.
		/// </summary>
		ObjectState objectState = ObjectState.none;
		public float speed = 4;

		public ObjectsToShow[] objectsToShow;

		/// <summary>
		/// Set once the show sound has played, so repeated ShowObjects calls are silent until
		/// HideObjects clears it.
		/// </summary>
		public bool futonSound;
		bool futonFlurry;

		float startTime;


		[ContextMenu("·Debug - Show Objects·")]
		public void ShowObjects()
		{
			if(!futonFlurry)
			{
				futonFlurry = true;
			}

			objectState = ObjectState.showing;
			startTime = Time.timeSinceLevelLoad;

			// The sound plays only on the first show after a hide.
			if(!futonSound)
			{
				UtilSound.PlaySound("Game/09BE",".wav");
				futonSound = true;
			}
		}

		[ContextMenu("·Debug - Hide Objects·")]
		public void HideObjects()
		{
			objectState = ObjectState.hiding;
			startTime = Time.timeSinceLevelLoad;

			futonSound = false;
		}


		/// <summary>
		/// Lerps from the current position with t = elapsed × speed, so movement speeds up and t
		/// reaches 1 after 1/speed seconds (0.25 s at speed 4), snapping onto the limit. The
		/// Vector2 limits become Vector3 with z 0, so z is pulled to 0 as well.
		/// </summary>
		void checkObjects()
		{
			if(objectState == ObjectState.showing)
			{
				for(int i = 0; i < objectsToShow.Length;i++)
				{
					objectsToShow[i].gameObject.transform.localPosition = Vector3.Lerp(objectsToShow[i].gameObject.transform.localPosition,objectsToShow[i].maxLimit,(Time.timeSinceLevelLoad - startTime) * speed);
				}
			}
			if(objectState == ObjectState.hiding)
			{
				for(int i = 0; i < objectsToShow.Length;i++)
				{
					objectsToShow[i].gameObject.transform.localPosition = Vector3.Lerp(objectsToShow[i].gameObject.transform.localPosition,objectsToShow[i].minLimit,(Time.timeSinceLevelLoad - startTime) * speed);
				}
			}
		}

		/// <summary>
		/// Showing ends as soon as any object sits at its maxLimit in x and y. Vector2 equality is
		/// approximate, and the snap at t ≥ 1 makes it exact.
		/// </summary>
		void checkLimit()
		{
			for(int i = 0; i < objectsToShow.Length;i++)
			{
				if(objectState == ObjectState.showing && (Vector2)objectsToShow[i].gameObject.transform.localPosition == objectsToShow[i].maxLimit)
				{
					objectState = ObjectState.none;
				}
			}

		}


		[ContextMenu("Name - Array")]
		void nameArray()
		{
			for(int i = 0; i < objectsToShow.Length;i++)
			{
				objectsToShow[i].objectName = objectsToShow[i].gameObject.name;
			}
		}

		[ContextMenu("·Warning - Fill Max Limit·")]
		void maxLimitArray()
		{
			for(int i = 0; i < objectsToShow.Length;i++)
			{
				objectsToShow[i].maxLimit = objectsToShow[i].gameObject.transform.localPosition;
			}
		}

		[ContextMenu("·Warning - Fill Min Limit·")]
		void minLimitArray()
		{
			for(int i = 0; i < objectsToShow.Length;i++)
			{
				objectsToShow[i].minLimit = objectsToShow[i].gameObject.transform.localPosition;
			}
		}

		[ContextMenu("·Reposition - Min Limit·")]
		void repositionObjectsMinLimit()
		{
			for(int i = 0; i < objectsToShow.Length;i++)
			{
				objectsToShow[i].gameObject.transform.localPosition = objectsToShow[i].minLimit;
			}
		}

		[ContextMenu("·Reposition - Max Limit·")]
		void repositionObjectsMaxLimit()
		{
			for(int i = 0; i < objectsToShow.Length;i++)
			{
				objectsToShow[i].gameObject.transform.localPosition = objectsToShow[i].maxLimit;
			}
		}


		void Update()
		{
			checkObjects();
			checkLimit();
		}


		[System.Serializable]
		public class ObjectsToShow {
			
			[HideInInspector]
			public string objectName;

			public GameObject gameObject;
			public Vector2 minLimit;
			public Vector2 maxLimit;

			}


		enum ObjectState{
			showing,
			hiding,
			none
		};

	}

}
