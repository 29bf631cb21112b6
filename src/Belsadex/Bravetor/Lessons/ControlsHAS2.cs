using UnityEngine;

namespace Belsadex.Bravetor.Lessons{		
/// <summary>
/// Tracks up to two touches as screen-relative positions and reports, frame by frame, how much the
/// gap between two fingers changed.
/// </summary>
public class ControlsHAS2 : MonoBehaviour {

	
	public int numTouches;
	
	/// <summary>
	/// x and y run from 0 to 1 across the screen, with y flipped so 0 is the top edge. Slots beyond
	/// numTouches keep their old values.
	/// </summary>
	public Vector2[] posicion = new Vector2[2];
	
	private const int MAX_TOUCHES = 2;
	private float _scale;
	private bool _scaling;
	private float _distanceAnt ;
	private Vector2 lastTouchLocation1;
	private Vector2 lastTouchLocation2;
	
	private float _pixelInches ;
  /// <summary>
  /// Get the scale value
  /// </summary>
  public float scale 
  {
      get { return _scale; }
  }
  /// <summary>
  /// Get if is scaling the image
  /// </summary>
  public bool scaling 
  {
      get { return _scaling; }
  }
  void Awake()
  {
      // Dividing by the square root of the screen area makes pinch distances independent of
      // resolution. For example, 1920x1080 gives 1440, so a 720-pixel gap reads as 0.5.
      _pixelInches = Mathf.Sqrt(Screen.width * Screen.height) ;
  }
	
	
	// Update is called once per frame
	void Update () {

		numTouches = Input.touchCount;
		int i = 0;
		foreach (Touch touch in Input.touches) {
			// Stops at two so the fixed two-slot array is never indexed past its end.
			if(i>=MAX_TOUCHES){break;}
			posicion[i].x = touch.position.x/Screen.width;
			posicion[i].y = 1f - (touch.position.y/Screen.height);
			i++;
		}
		
		// Any count other than two ends the pinch, so the next two-finger frame sets a fresh
		// baseline instead of jumping.
		if (numTouches != MAX_TOUCHES)
    {
        _scaling = false;
    }
    if (numTouches == MAX_TOUCHES)
    {
        // scale is the change since the previous frame, not a running factor. It is positive when
        // the fingers spread and negative when they close. The first two-finger frame only stores
        // the baseline and reports 0.
        if (_scaling)
        {
            // get current touch positions
            Touch tOne = Input.touches[0];
            Touch tTwo = Input.touches[1];
            Vector2 tOnePos = new Vector2(tOne.position.x, Screen.height - tOne.position.y);
            Vector2 tTwoPos = new Vector2(tTwo.position.x, Screen.height - tTwo.position.y);
            tOnePos /= _pixelInches;
            tTwoPos /= _pixelInches;

            // calculate current distance
            float tDistance = Vector2.Distance(tOnePos, tTwoPos);

            // now grab the difference (scale) and store it
            _scale = tDistance - _distanceAnt;

            // store the old distance as the current distance for the next
            // iteration
            _distanceAnt = tDistance;

            // update touch positions
            lastTouchLocation1 = tOnePos;
            lastTouchLocation2 = tTwoPos;
        }
        else
        {
            // start scale calculations
            _scaling = true;

            // scale is 0
            _scale = 0;

            // get starting touch positions
            Touch tOne = Input.touches[0];
            Touch tTwo = Input.touches[1];
            lastTouchLocation1 = new Vector2(tOne.position.x, Screen.height - tOne.position.y);
            lastTouchLocation2 = new Vector2(tTwo.position.x, Screen.height - tTwo.position.y);
            lastTouchLocation1 /= _pixelInches;
            lastTouchLocation2 /= _pixelInches;

            // calculate the starting distance
            _distanceAnt = Vector2.Distance(lastTouchLocation1, lastTouchLocation2);
        }

    }
    else
    {
        _scaling = false;
    }
	}
}
}
