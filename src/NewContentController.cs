/*
 * Runs the new-content popup as a single static instance. Open loads and instantiates the prefab,
 * and Init creates hidden stars plus one activity icon per new activity. Close destroys the popup
 * and closes it in the UI manager. Explode starts the sequence: stars and activities are thrown,
 * the gift hides, the activities are placed in a row, and the content scales away, with its
 * completion calling Close. Stars launch alongside the activity throw, but each later step waits
 * for the one before.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Belsadex.Bravetor.Core.Audio;
using static Belsadex.Bravetor.Analytics.Events;

public class NewContentController : MonoBehaviour
{
	private const string RESOURCE_PREFAB_POPUP = "UI/UI - New Content";

	public static NewContentController instance;

	[Header("Content")]
	public GameObject content;

	[Header("Gift")]
	public Animator giftAnimator;

	[Header("Star")]
	public NewContentStar[] starPrefabs;
	public Transform starsParent;
	public RectTransform initialStarPosition;

	[Header("Activity")]
	public NewContentActivity activityPrefab;
	public Transform activitiesParent;
	public RectTransform initialActivityPosition;
	public RectTransform placeArea;

	private List<NewContentStar> stars;
	private List<NewContentActivity> activities;
	
	public float giftHideDelay = 2.0f;
	public float hideDelay = 3.0f;
	public float hideTime = 0.6f;

	[Header("Star Conf")]
	public int starCount = 30;
	public Vector2 starThrowDelay = new Vector2( 0.0f, 0.1f );
	public Vector2 starThrowForce = new Vector2( 120.0f, 190.0f );
	public Vector2 starThrowAngle = new Vector2( -40.0f, 40.0f );
	public Vector2 starExplosionDelay = new Vector2( 1.0f, 1.5f );
	public Vector2 starScale = new Vector2( 0.4f, 1.25f );
	public Vector2 starAngularVel = new Vector2( -40.0f, 40.0f );
	public Vector2 starDamping = new Vector2( 1.0f, 1.0f );

	[Header("Activity Conf")]
	public float activitiesStartThrowDelay = 2.0f;
	public float activitiesStartPlacing = 1.0f;
	public float activitiesPlaceDelay = 0.3f;
	public Vector2 activityThrowDelay = new Vector2( 0.2f, 0.5f );
	public Vector2 activityThrowForce = new Vector2( 120.0f, 190.0f );
	public Vector2 activityThrowAngle = new Vector2( -40.0f, 40.0f );
	public Vector2 activityAngularVel = new Vector2( -40.0f, 40.0f );

	public static void Open(List<ActivityInterface> newActivities )
	{
		// If a popup exists it is only reactivated; newActivities is ignored and no enter event is
		// sent.
		if( instance != null )
		{
			instance.gameObject.SetActive( true );
			return;
		}
	
		NewContentController prefab = ResourcesMgr.instance.LoadFromResources<NewContentController>(RESOURCE_PREFAB_POPUP);
		instance = GameObject.Instantiate<NewContentController>( prefab );
		instance.Init( newActivities );

		NewContent.SendNewContentEnter();
		UIMgr.GetInstance().CurrentPopup = UIPopupName.NewContent;
	}
	
	public static void Close()
	{
		if( instance != null )
		{
			// Clearing the static reference lets the next Open build a fresh popup; ClosePopup
			// runs even when no instance existed.
			Destroy( instance.gameObject );
			instance = null;
		}
		
		UIMgr.GetInstance().ClosePopup();
	}

	// Use this for initialization
	public void Init ( List<ActivityInterface> newActivities )
	{
		GetComponent<Canvas>().worldCamera = Camera.main;

		stars = new List<NewContentStar>();
		// There are always starCount stars, whatever the activity count; with an empty activity
		// list only stars fly.
		for( int i = 0; i < starCount; ++i )
		{
			stars.Add( CreateStar() );
		}
		
		activities = new List<NewContentActivity>();
		for( int i = 0; i < newActivities.Count; ++i )
		{
			activities.Add( CreateActivity( newActivities[i] ) );
		}
	}

	public void OpenGift()
	{
		giftAnimator.SetTrigger( "Open" );
		AudioEngine.Sound("NewContent/Boxshake").SetFormat( AudioFormat.mp3 ).Play();
	}
	
	public void Explode()
	{
		AudioEngine.Sound("NewContent/OpenGift").SetFormat( AudioFormat.wav ).Play();
		StartCoroutine( Throw() );
	}
	
	private IEnumerator Throw()
	{
		// ThrowStars is not awaited, so stars keep launching while ThrowActivities first waits
		// activitiesStartThrowDelay.
		StartCoroutine( ThrowStars() );
		yield return StartCoroutine( ThrowActivities() );
		yield return new WaitForSeconds(giftHideDelay);
		giftAnimator.SetTrigger( "Hide" );
		yield return StartCoroutine( PlaceActivities() );
		yield return new WaitForSeconds(hideDelay);
		HideAll();
	}
	
	private IEnumerator ThrowStars()
	{
		int i = 0;
		while( i < stars.Count )
		{
			stars[i].Throw( starThrowAngle, starThrowForce, starAngularVel, starExplosionDelay, starDamping );
			// Each pause is drawn from starThrowDelay, so with the defaults 30 stars take at most
			// about 3 seconds to launch.
			yield return new WaitForSeconds( UnityEngine.Random.Range( starThrowDelay.x, starThrowDelay.y ) );
			++i;
		}
	}
	
	private IEnumerator ThrowActivities()
	{
		yield return new WaitForSeconds(activitiesStartThrowDelay);
	
		int i = 0;
		while( i < activities.Count )
		{
			activities[i].Throw( activityThrowAngle, activityThrowForce, activityAngularVel );
			yield return new WaitForSeconds( UnityEngine.Random.Range( activityThrowDelay.x, activityThrowDelay.y ) );
			++i;
		}
	}
	
	private IEnumerator PlaceActivities()
	{
		// Dividing by Count+1 spaces the icons evenly, with equal gaps at both ends. E.g. width
		// 600 and 2 activities give 200, so x is 200 and 400 plus rect.position.x, at the place
		// area's anchored y.
		float partialWidth = placeArea.rect.size.x / ( activities.Count + 1 );
	
		yield return new WaitForSeconds(activitiesStartPlacing);
		
		int i = 0;
		while( i < activities.Count )
		{
			Vector2 pos = new Vector2( partialWidth * ( i + 1 ) + placeArea.rect.position.x, placeArea.anchoredPosition.y );
			activities[i].Place( pos );
			
			AudioEngine.Sound("NewContent/ActivityPop").SetFormat( AudioFormat.mp3 ).Play();
			
			yield return new WaitForSeconds( activitiesPlaceDelay );
			
			++i;
		}
	}
	
	private void HideAll()
	{
		AudioEngine.Sound("NewContent/Implosion").SetFormat( AudioFormat.mp3 ).Play();
	
		// OnComplete chains to Close, which destroys this object, so the popup closes only when
		// this tween finishes.
		content.transform.DOScale( 0.0f, hideTime ).SetEase( Ease.InBack ).OnComplete( OnHideComplete );
	}
	
	private void OnHideComplete()
	{
		Close();
	}

	private NewContentStar CreateStar()
	{
		// The int overload of Random.Range excludes the max, so any prefab can be picked; an empty
		// starPrefabs array would throw.
		NewContentStar star = Instantiate<NewContentStar>( starPrefabs[Random.Range( 0, starPrefabs.Length )] );
		star.Setup( starsParent, initialStarPosition, starScale );
		return star;
	}
	
	private NewContentActivity CreateActivity( ActivityInterface activity )
	{
		NewContentActivity item = Instantiate<NewContentActivity>( activityPrefab );
		item.Setup( activitiesParent, initialActivityPosition, activity );
		return item;
	}
}
