/*
 * Slides a set of objects between local positions recorded as minLimit and maxLimit. ShowObjects
 * and HideObjects set the direction and store the start time. Each Update then lerps every object
 * toward its target, checks whether any object has reached maxLimit, and applies the inspector
 * debug toggle. Context menu commands record the current positions as limits or snap the objects
 * to them. Start begins a show at once.
 */
using System;
using UnityEngine;


namespace Belsadex.Bravetor.Lessons.L12
{
	public class BathroomBrushManager : MonoBehaviour
	{
		public MH4Controller bathroomManager;
		
		/// <summary>
		/// The loops index every entry's gameObject, so each entry needs an object assigned.
		/// </summary>
		public ObjectsToShow[] objectsToShow; 
		
		public bool debugShow;
		
		/// <summary>
		/// Set to showing or hiding by the two public methods. Only checkLimit sets it back to
		/// none.
		/// </summary>
		private ObjectState objectState = ObjectState.none;
		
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
	
		
		private void Start()
		{
			ShowObjects();
		}
		
		public void ShowObjects()
		{
			objectState = ObjectState.showing;
			
			// The elapsed time since this call is used as the lerp fraction in checkObjects.
			startTime = Time.timeSinceLevelLoad;
		}
		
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
					// Each frame the object moves from where it is now toward maxLimit, by a
					// fraction equal to the seconds since ShowObjects. Lerp clamps that fraction
					// at 1, so after one second the object sits exactly on the limit. The Vector2
					// limit becomes a Vector3 with z 0, so z is also pulled to 0.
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
			// If any one object reaches its maxLimit, the whole set stops updating. Only maxLimit
			// is tested, so a hiding set keeps being lerped toward minLimit until another call
			// changes the state.
			for ( int i = 0 ; i < objectsToShow.Length ; i++)
			{
				if ((Vector2)objectsToShow[i].gameObject.transform.localPosition == objectsToShow[i].maxLimit) 
				{
					objectState = ObjectState.none;
				}
			}
		}
		
		[ContextMenu("Name Array")]
		private void nameArray()
		{
			for ( int i = 0 ; i < objectsToShow.Length ; i++)
			{
				objectsToShow[i].objectName = objectsToShow[i].gameObject.name;
			}
		}
		
		[ContextMenu("Warning! - Fill Max Limit")]
		private void maxLimitArray()
		{
			for ( int i = 0 ; i < objectsToShow.Length ; i++)
			{
				// Takes the current editor positions as the shown positions. Only x and y are
				// kept.
				objectsToShow[i].maxLimit = objectsToShow[i].gameObject.transform.localPosition; 
			}
		}
		
		[ContextMenu("Warning! - Fill Min Limit")]
		private void minLimitArray()
		{
			for ( int i = 0 ; i < objectsToShow.Length ; i++)
			{
				objectsToShow[i].minLimit = objectsToShow[i].gameObject.transform.localPosition; 
			}
		}
		
		[ContextMenu("Reposition Min Limit")]
		private void repositionObjectsMinLimit()
		{
			for ( int i = 0 ; i < objectsToShow.Length ; i++)
			{
				objectsToShow[i].gameObject.transform.localPosition = objectsToShow[i].minLimit;
			}
		}
		
		[ContextMenu("Reposition Max Limit")]
		private void repositionObjectsMaxLimit()
		{
			for ( int i = 0 ; i < objectsToShow.Length ; i++)
			{
				objectsToShow[i].gameObject.transform.localPosition = objectsToShow[i].maxLimit;
			}
		}
		
		private void DebugMode()
		{
			if (debugShow) 
			{
				// Ticking debugShow swaps between showing and hiding once and then clears itself.
				// When the state is none, the tick is simply cleared.
				if (objectState == ObjectState.showing) 
				{
					HideObjects();
				}
				
				else if (objectState == ObjectState.hiding ) 
				{
					ShowObjects();
				}
				
				debugShow = false;
				
			}
		}
		
		private void Update()
		{
			checkObjects();
			
			checkLimit();
		
			DebugMode();
		}
		
	}
}
