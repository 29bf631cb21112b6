/*
 * Moves two eyes toward a target, each limited to eyeRadius around its own rest point.
 * colocateEyes must run first. It places both eyes at originalVector locally, keeping their z,
 * records their world positions as rest points, and disables the Animator after the given delay.
 * Update then repositions the eyes every frame; with no target they stay put.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FollowObjective:MonoBehaviour{ 
	//Configuration
	public GameObject eye1;
	public GameObject eye2;
	public float eyeRadius;
	public Vector3 originalVector;

	//Dynamic
	public GameObject target;

	public Vector3 originalGlobalEye1, originalGlobalEye2;

	public void colocateEyes( float timeDisableAnimator )
	{
		eye1.transform.localPosition = new Vector3 ( originalVector.x, originalVector.y, eye1.transform.localPosition.z);
		originalGlobalEye1 = eye1.transform.position;

		eye2.transform.localPosition = new Vector3 (originalVector.x, originalVector.y, eye2.transform.localPosition.z);
		originalGlobalEye2 = eye2.transform.position;

		StartCoroutine( disableAnimator( timeDisableAnimator ) );
	}

	IEnumerator disableAnimator( float timeDisableAnimator )
	{
		yield return new WaitForSeconds( timeDisableAnimator );
		this.GetComponent<Animator>().enabled = false;
	}

	void Update ()
	{
		colocateEye(eye1, target, originalGlobalEye1);
		colocateEye(eye2, target, originalGlobalEye2);
	}

	void colocateEye( GameObject eye, GameObject target, Vector3 originalPosition )
	{
		if( target == null ) return;
		
		Vector3 lookAtVector = target.transform.position - originalPosition;

		// With rest (0,0,0), target (3,4,0) and radius 0.5, the length-5 vector clamps to
		// (0.3,0.4,0). Because z is included, depth differences shorten the x and y offset.
		Vector3 colocationVector = Vector3.ClampMagnitude( lookAtVector , eyeRadius );

		Vector3 finalPosition = colocationVector + originalPosition;

		eye.transform.position = finalPosition;
	}
}
