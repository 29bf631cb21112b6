/*
 * Animates one new-activity icon in the new-content popup. Setup hides it at a random spot along
 * the start area and starts loading its icon. Throw then launches it with a random impulse and
 * spin, or Place makes it kinematic and tweens it into a slot. FixedUpdate hides it once it falls
 * fast enough. Setup must run before Throw or Place, because it caches the Rigidbody2D and
 * RectTransform they use.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Belsadex.Bravetor.Core.Audio;

public class NewContentActivity : MonoBehaviour
{
	private const float VELOCITY_TO_DESTROY = -30f;

	[Header("Lazy loading")]
	public LazyloadingComponent lazyLoading;
	public Image lazyIcon;

	private Rigidbody2D	m_rigidbody2D;
	private RectTransform m_rectTransform;
	private ActivityInterface m_activity;

	public void Setup( Transform parent, RectTransform startArea, ActivityInterface activity )
	{
		m_rigidbody2D = GetComponent<Rigidbody2D>();
		m_rectTransform = GetComponent<RectTransform>();
		m_activity = activity;
		
		transform.SetParent( parent, false );
		// size is half the start area's width, and the offset spans ±size/2, so spawns cover the
		// middle half; e.g. width 400 gives size 200 and x offsets from -100 to 100.
		float size = startArea.sizeDelta.x / 2.0f;
		Vector2 spawnPosition = new Vector2( startArea.anchoredPosition.x + UnityEngine.Random.Range(-size / 2.0f, size / 2.0f), startArea.anchoredPosition.y );
		m_rectTransform.anchoredPosition = spawnPosition;
		
		lazyLoading.Setup ( activity.IconURL, lazyIcon );
		lazyLoading.Load ();
		gameObject.SetActive( false );
	}
	
	public void Throw( Vector2 throwAngleRange, Vector2 forceRange, Vector2 angularVelocityRange )
	{
		gameObject.SetActive( true );
		
		// Adding 90 degrees makes the range relative to straight up; a range of -40..40 gives
		// 50..130 degrees, so every throw goes upward.
		float throwAngle = UnityEngine.Random.Range( throwAngleRange.x, throwAngleRange.y ) + 90.0f;
		Vector2 dir = new Vector2( Mathf.Cos( throwAngle * Mathf.Deg2Rad ), Mathf.Sin( throwAngle * Mathf.Deg2Rad ) );

		m_rigidbody2D.isKinematic = false;
		m_rigidbody2D.AddForce( dir * UnityEngine.Random.Range( forceRange.x, forceRange.y ), ForceMode2D.Impulse );
		m_rigidbody2D.angularVelocity = UnityEngine.Random.Range( angularVelocityRange.x, angularVelocityRange.y );
	}
	
	public void Place( Vector2 pos )
	{
		// Kinematic keeps physics from moving it during the tweens; the 1440-degree FastBeyond360
		// rotation makes four full turns and ends upright.
		m_rigidbody2D.isKinematic = true;
	
		gameObject.SetActive( true );
		m_rectTransform.anchoredPosition = pos;
		m_rectTransform.localEulerAngles = Vector3.zero;
		m_rectTransform.localScale = Vector3.zero;
		m_rectTransform.DOScale( 1.0f, 0.75f ).SetEase( Ease.OutBack );
		m_rectTransform.DORotate( new Vector3( 0.0f, 0.0f, 1440.0f), 0.75f, RotateMode.FastBeyond360 ).SetEase( Ease.OutQuad );
	}

	private void FixedUpdate()
	{
		// Once it falls faster than 30 units per second downward, the object is only deactivated,
		// so a later Place can show it again.
		if( m_rigidbody2D.velocity.y < VELOCITY_TO_DESTROY )
		{
			gameObject.SetActive( false );
		}
	}
}
