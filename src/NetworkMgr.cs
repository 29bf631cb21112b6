/*
 * Tracks whether the app is online, polling the connection at a widening interval and telling
 * listeners when the state flips. Update adds frame time and asks RalrezoAPI for a connection
 * check once the current interval has passed. SetInternetConnection records a new state, fires an
 * analytics event, queues the matching static event for the main thread and drops the interval
 * back to its minimum.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;
using System;

public class NetworkMgr : ILogicMgr {
    private const float MAX_TIME_CHECK = 300f; //5 minutes
    private const float MIN_TIME_CHECK = 60f; //1 minute
    /// <summary>
    /// 60 / 20 gives 3 seconds, the amount each poll adds to the interval.
    /// </summary>
    private const float STEP_TIME_CHECK = MIN_TIME_CHECK / 20f;

    private bool m_hasInternetConnection = true;
    private float m_CurStepTime = 0f;
    private float m_NextTimeCheck = MIN_TIME_CHECK;
    private bool m_changedState = false;

    public static event Action OnEnterOnline;
    public static event Action OnEnterOffline;



    public override void Update()
    {
        m_CurStepTime += Time.deltaTime;

        if (m_CurStepTime > m_NextTimeCheck)
        {
            m_CurStepTime = 0f;
            // Each check lengthens the wait by 3 seconds (60, 63, 66 and so on), reaching the 300
            // second cap after 80 checks.
            m_NextTimeCheck = Mathf.Min(m_NextTimeCheck + STEP_TIME_CHECK, MAX_TIME_CHECK);
            RalrezoAPI.getInstance().CheckStartConnection(CheckInternetCallback);
        }
    }

    public static NetworkMgr GetInstance()
    {
        return AppMgr.GetInstance().GetNetworkMgr();
    }

    public bool HasInternetConnection()
    {
        return m_hasInternetConnection;
    }

    public void SetInternetConnection(bool a_bConnectionStatus)
    {
        // A repeated report of the same state returns here, so events fire only on a change.
        if (m_hasInternetConnection == a_bConnectionStatus)
        {
            return;
        }

        if (a_bConnectionStatus)
        {
            GeneralEvents.GoOnline();
        }
        else
        {
            GeneralEvents.GoOffline();
        }

        // The lambda captures the argument, so the queued call raises the event for the state
        // passed in, even if the state changes again before it runs.
        RalrezoManager.RunOnMainThread(() =>
        {
            if (a_bConnectionStatus)
            {
                if(OnEnterOnline != null)
                    OnEnterOnline();
            }
            else
            {
                if (OnEnterOffline != null)
                    OnEnterOffline();
            }
        });

        // A change restarts polling at the 60 second minimum.
        m_CurStepTime = 0f;
        m_NextTimeCheck = MIN_TIME_CHECK;

        m_hasInternetConnection = a_bConnectionStatus;
    }

    private void CheckInternetCallback(bool success, string txt, int[] errors)
    {
    }
}
