/*
 * Runs the welcome screen: tween helpers move or scale scene objects, and animation start and end
 * hooks adapt the screen to the welcomeSubscription experiment. Inside that experiment the share
 * controls are hidden and the screen skips itself after a timeout. Outside it the user chooses
 * share or skip, and skip reports whether a share happened.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class WelcomeManager : MonoBehaviour
{
    public SubscriptionInterfaceMgr m_manager;
	public WelcomeComponents m_components;

	private bool shared = false;
    
    /// <summary>
    /// Offsets the object by X to the right and Y downward in world space, e.g. X 1 and Y 2 move
    /// (0,0) to (1,-2).
    /// </summary>
    public void Reset(GameObject go, float X, float Y)
    {
        Vector3 ResetPosition = go.transform.position;
        ResetPosition.x = ResetPosition.x + X;
        ResetPosition.y = ResetPosition.y - Y;
        go.transform.position = ResetPosition;
    }

    public void ResetScale(GameObject go)
    {
        go.transform.localScale = Vector3.zero;
    }

    public void scale(GameObject go, float timeAnimation)
    {
        go.transform.DOScale(Vector3.one, timeAnimation);
    }

    public void moveToPosition(GameObject go, Vector3 destiny, float timeAnimation, Ease ease)
    {
        go.transform.DOMove(destiny, timeAnimation).SetEase(ease);
    }

	public void OnAnimationStart()
	{
		if(RalrezoManager.GetInstance().experimentController.inExperiment("welcomeSubscription"))
		{
			m_components.shareText.SetActive(false);
			m_components.shareButton.SetActive(false);
			m_components.skipButton.SetActive(false);
		}
	}

	public void OnAnimationEnd()
	{
		if(RalrezoManager.GetInstance().experimentController.inExperiment("welcomeSubscription"))
		{
			JSON json = RalrezoManager.GetInstance().experimentController.getExperiment("welcomeSubscription");
			// The timeout is read as an integer, so fractional seconds are dropped; a value of 0
			// becomes 2 seconds.
			float time = json.ToInt("hideTimeout");
			if(time==0)time = 2;
			StartCoroutine(IE_AutoHide(time));
		}
	}

	IEnumerator IE_AutoHide(float timeout)
	{
		yield return new WaitForSeconds(timeout);
		OnSkip();
	}

	public void OnShare()
	{
		m_manager.components.share.ShareOnOther();
		shared = true;
	}

	public void OnSkip()
	{
		// Passes whether OnShare ran earlier, so the share component can tell a skip after sharing
		// from a plain skip.
		m_manager.components.share.OnShareLater(shared);
	}
}
