/*
 * Button hooks that forward back and main taps to the assigned TeaserMgr.
 */
using UnityEngine;

public class TeaserActions : MonoBehaviour
{
    public TeaserMgr _mgr;

    public void OnBackPressed () {
		_mgr.OnBackPressed ();
	}

	public void OnButtonPressed () {
		_mgr.OnButtonPressed ();
	}
}
