/*
 * Wraps a OneSignalManager. Init creates it and routes its push callbacks into OnPush, which marks
 * the source as a push and raises OnPushNotification. The register and identify calls need Init
 * first, since the instance is created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PushNotificationsMgr : ILogicMgr {

    /// <summary>
    /// Starts as "Organic" and becomes "Push Notification" once any push arrives; nothing here sets
    /// it back.
    /// </summary>
    public string sourcePushNotification = "Organic";

    OneSignalManager m_oneSignalMgr;

    public Action<Dictionary<string, object>> OnPushNotification;

    public static PushNotificationsMgr GetInstance()
    {
        return AppMgr.GetInstance().GetPushNotificationsMgr();
    }

    public string PushID
    {
        // Reads a static on OneSignalManager, so it does not depend on Init.
        get { return OneSignalManager.pushID; }
    }

    public void Init()
    {
        m_oneSignalMgr = new OneSignalManager();
        m_oneSignalMgr.Init();
        m_oneSignalMgr.OnPushNotification += OnPush;
    }

    public void IdentifyInPushNotificationSystem()
    {
        m_oneSignalMgr.IdentifyInPushNotificationSystem();
    }

    public void OnPush(Dictionary<string, object> data)
    {
        sourcePushNotification = "Push Notification";
        if(OnPushNotification != null)
        {
            OnPushNotification(data);
        }
    }

    public void RegisterForPushNotifications()
    {
        m_oneSignalMgr.RegisterForPushNotifications();
    }
}
