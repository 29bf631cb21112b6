/*
 * Drives one decorative star. Setup caches its components, places it hidden at a random spot in
 * the middle of the start area and gives it a random uniform scale. Throw shows it, applies a
 * random upward impulse and spin, and starts Explode. After a random delay, Explode sets drag from
 * the damping range and fires the animator's Explode trigger.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class NewContentStar : MonoBehaviour
{
	private Rigidbody2D	m_rigidbody2D;
	private RectTransform m_rectTransform;
	private Animator m_animator;
	
	private float m_explosionDelay;
	private Vector2 m_dampingRange;

	// Awake is called when the script instance is being loaded
	void Awake()
	{
		
	}

	public void Setup( Transform parent, RectTransform startArea, Vector2 scaleRange )
	{
		m_rigidbody2D = GetComponent<Rigidbody2D>();
		m_rectTransform = GetComponent<RectTransform>();
		m_animator = GetComponent<Animator>();
		
		transform.SetParent( parent, false );
		float size = startArea.sizeDelta.x / 2.0f;
		Vector2 spawnPosition = new Vector2( startArea.anchoredPosition.x + Random.Range(-size / 2.0f, size / 2.0f), startArea.anchoredPosition.y );
		m_rectTransform.anchoredPosition = spawnPosition;
		// One random factor scales x and y alike; z becomes 0 through the Vector2-to-Vector3
		// conversion.
		m_rectTransform.localScale = Random.Range( scaleRange.x, scaleRange.y ) * Vector2.one;
		
		gameObject.SetActive( false );
	}


	public void Throw( Vector2 throwAngleRange, Vector2 forceRange, Vector2 angularVelocityRange, Vector2 explosionDelayRange, Vector2 dampingRange )
	{
		gameObject.SetActive( true );
		
		float throwAngle = Random.Range( throwAngleRange.x, throwAngleRange.y ) + 90.0f;
		Vector2 dir = new Vector2( Mathf.Cos( throwAngle * Mathf.Deg2Rad ), Mathf.Sin( throwAngle * Mathf.Deg2Rad ) );
		
		m_rigidbody2D.AddForce( dir * Random.Range( forceRange.x, forceRange.y ), ForceMode2D.Impulse );
		m_rigidbody2D.angularVelocity = Random.Range( angularVelocityRange.x, angularVelocityRange.y );
		
		// Stored in fields because the Explode coroutine reads them later; a second Throw before
		// the delay ends overwrites them.
		m_dampingRange = dampingRange;
		m_explosionDelay = Random.Range( explosionDelayRange.x, explosionDelayRange.y );
		
		StartCoroutine( Explode() );
	}
	
	private IEnumerator Explode()
	{
		yield return new WaitForSeconds(m_explosionDelay);
		
		// Raising drag slows the star as it bursts; the default 1..1 range always gives 1.
		m_rigidbody2D.drag = Random.Range( m_dampingRange.x, m_dampingRange.y );
		m_animator.SetTrigger("Explode");
	}
}
