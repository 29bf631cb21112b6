using UnityEngine;

public class UIRotation : MonoBehaviour
{
	public Vector3 axis;
	public float speed;
	RectTransform rect;
	// Use this for initialization
	void Awake ()
	{
		rect = GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// axis * speed is degrees per second, scaled by deltaTime so the spin speed does not
		// depend on frame rate.
		rect.eulerAngles += axis * speed * Time.deltaTime;
	}
}
