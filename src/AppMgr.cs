/*
 * Acts as a persistent hub that creates service managers on first request and ticks them every
 * frame. GetInstance builds a hidden GameObject carrying this component and keeps it across scene
 * loads. Each Get*Mgr method constructs its manager once, calls its Start, and appends it to
 * m_logicMgrs. Update then calls Update on every registered manager, in the order they were first
 * requested. Regaining application focus is broadcast through the static OnFocus event.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppMgr : MonoBehaviour
{
	// Static
	private static AppMgr m_instance = null;

	public static event System.Action OnFocus;

	// Vars
	private List<ILogicMgr> m_logicMgrs;

	// Core mgr
	private NetworkMgr m_networkMgr;
	private DownloaderMgr m_downloaderMgr;
	private PoolMgr m_poolMgr;
	private ReferralMgr m_referralMgr;
	private AdjustMgr m_adjustMgr;
	private PushNotificationsMgr m_pushNotificationsMgr;
	private BasicModeMgr m_basicModeMgr;
	private ActivityPlaylistMgr m_activityPlaylistMgr;
	private UIMgr m_uiMgr;
    private ActivityHistoryMgr m_activityHistoryMgr;
    private TutorialMgr m_tutorialMgr;
    private DeepLinkMgr m_deepLinkMgr;

	// Static methods.
	public static AppMgr GetInstance()
	{
		if (m_instance == null)
		{
			// AddComponent runs Awake right away, so m_logicMgrs exists before this method
			// returns.
			GameObject appMgrObj = new GameObject("AppMgr");
			m_instance = appMgrObj.AddComponent<AppMgr>();
			Object.DontDestroyOnLoad(appMgrObj);
		}

		return m_instance;
	}

	// Monobehaviours.
	void Awake()
	{
		m_logicMgrs = new List<ILogicMgr>();
	}

	void Update()
	{
		// Count is re-read on each pass, so a manager first requested during another manager's
		// Update is appended and ticked in the same frame.
		for (int i = 0; i < m_logicMgrs.Count; ++i)
		{
			m_logicMgrs[i].Update();
		}
	}

	// Connect
	public NetworkMgr GetNetworkMgr()
	{
		// Every getter follows this lazy pattern, and repeated calls return the same object.
		if (m_networkMgr == null)
		{
			m_networkMgr = new NetworkMgr();
			// Start runs before registration, so if Start requests another manager, that one lands
			// earlier in the update order.
			m_networkMgr.Start();

			m_logicMgrs.Add(m_networkMgr);
		}

		return m_networkMgr;
	}

	// Download
	public DownloaderMgr GetDownloaderMgr()
	{
		if (m_downloaderMgr == null)
		{
			m_downloaderMgr = new DownloaderMgr();
			m_downloaderMgr.Start();

			m_logicMgrs.Add(m_downloaderMgr);
		}

		return m_downloaderMgr;
	}

	// Pool
	public PoolMgr GetPoolMgr()
	{
		if (m_poolMgr == null)
		{
			m_poolMgr = new PoolMgr();
			m_poolMgr.Start();

			m_logicMgrs.Add(m_poolMgr);
		}

		return m_poolMgr;
	}

	// Referral
	public ReferralMgr GetReferralMgr()
	{
		if (m_referralMgr == null)
		{
			m_referralMgr = new ReferralMgr();
			m_referralMgr.Start();

			m_logicMgrs.Add(m_referralMgr);
		}

		return m_referralMgr;
	}

	// Adjust
	public AdjustMgr GetAdjustMgr()
	{
		if (m_adjustMgr == null)
		{
			m_adjustMgr = new AdjustMgr();
			m_adjustMgr.Start();

			m_logicMgrs.Add(m_adjustMgr);
		}

		return m_adjustMgr;
	}
	
	// PushNotifications
	public PushNotificationsMgr GetPushNotificationsMgr()
	{
		if (m_pushNotificationsMgr == null)
		{
			m_pushNotificationsMgr = new PushNotificationsMgr();
			m_pushNotificationsMgr.Start();
			
			m_logicMgrs.Add(m_pushNotificationsMgr);
		}
		
		return m_pushNotificationsMgr;
	}
	
	// Basic Mode
	public BasicModeMgr GetBasicModeMgr()
	{
		if (m_basicModeMgr == null)
		{
			m_basicModeMgr = new BasicModeMgr();
			m_basicModeMgr.Start();
			
			m_logicMgrs.Add(m_basicModeMgr);
		}
		
		return m_basicModeMgr;
	}
	
	// Activity Playlist
	public ActivityPlaylistMgr GetActivityPlaylistMgr()
	{
		if (m_activityPlaylistMgr == null)
		{
			m_activityPlaylistMgr = new ActivityPlaylistMgr();
			m_activityPlaylistMgr.Start();
			
			m_logicMgrs.Add(m_activityPlaylistMgr);
		}
		
		return m_activityPlaylistMgr;
	}

    // UI Mgr
    public UIMgr GetUIMgr()
    {
        if (m_uiMgr == null)
        {
            m_uiMgr = new UIMgr();
            m_uiMgr.Start();

            m_logicMgrs.Add(m_uiMgr);
        }

        return m_uiMgr;
    }

    // Activity history Mgr
    public ActivityHistoryMgr GetActivityHistoryMgr()
    {
        if (m_activityHistoryMgr == null)
        {
            m_activityHistoryMgr = new ActivityHistoryMgr();
            m_activityHistoryMgr.Start();

            m_logicMgrs.Add(m_activityHistoryMgr);
        }

        return m_activityHistoryMgr;
    }

	
	// Tutorial
	public TutorialMgr GetTutorialMgr()
	{
		if (m_tutorialMgr == null)
		{
			m_tutorialMgr = new TutorialMgr();
			m_tutorialMgr.Start();
			
			m_logicMgrs.Add(m_tutorialMgr);
		}
		
		return m_tutorialMgr;
	}

	/// <summary>
	/// Follows the same create, Start and register sequence as the getters above.
	/// </summary>
	public DeepLinkMgr GetDeepLinkMgr(){
		if (m_deepLinkMgr == null) {
			m_deepLinkMgr = new DeepLinkMgr();
			m_deepLinkMgr.Start();

			m_logicMgrs.Add(m_deepLinkMgr);
		}
		return m_deepLinkMgr;
	}

    void OnApplicationFocus(bool hasFocus)
    {
        // Losing focus raises nothing.
        if (hasFocus == true)
        {
            // Subscribers are static, so they stay attached regardless of which instance receives
            // the focus callback.
            if (OnFocus != null)
                OnFocus();
        }
    }
}
