/*
 * Button handlers for the welcome screen: each stops the SubscriptionWelcome sound before passing
 * the share or skip action to WelcomeManager.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.Audio;

public class WelcomeActions : MonoBehaviour
{

	public WelcomeManager m_manager;

	public void OnShare()
	{
		AudioEngine.StopSound("SubscriptionWelcome");
        m_manager.OnShare();
    }

	public void OnSkip()
    {
		AudioEngine.StopSound("SubscriptionWelcome");
        m_manager.OnSkip();
    }
}
