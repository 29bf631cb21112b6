using static Belsadex.Bravetor.Analytics.Events;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class DeepLinkMgr : ILogicMgr
{
    public static event System.Action OnDeeplinkFocus;

    Dictionary<string, string> m_parameters;

    public static DeepLinkMgr GetInstance()
    {
        return AppMgr.GetInstance().GetDeepLinkMgr();
    }

    public override void Start()
    {
        m_parameters = new Dictionary<string, string>();
        ReadUrl();

        AppMgr.OnFocus += OnFocus;
    }

    public bool HasDeeplink() {
        return m_parameters.Count > 0;
    }

    void Parse(string queryParams)
    {
        if (string.IsNullOrEmpty(queryParams)) { return; }

        m_parameters.Clear();
        string[] _params = queryParams.Split('&');
        for (int i = 0; i < _params.Length; ++i)
        {
            string[] _param = _params[i].Split('=');
            if (_param.Length == 2)
            {
                m_parameters[_param[0]] = _param[1];
            }
        }
    }

    public string GetParam(string key)
    {
        if(m_parameters.ContainsKey(key))
        {
            return m_parameters[key];
        }
        return null;
    }

    public string GetParam(string key, string defaultValue)
    {
        string _param = GetParam(key);
        if(_param != null)
        {
            return _param;
        }
        return defaultValue;
    }

    public void Clear()
    {
        RemoveUrl();
        m_parameters.Clear();
    }

#if UNITY_EDITOR
    private void SetTestUrl()
    {
        string _query = "ref=bravetor&deepLinkId=sent_to_friends&placement=samplemagic";
        Parse(_query);
    }
#endif

    [DllImport("__Internal", EntryPoint = "ReadDeepLinkUrl")]
    static extern string ReadDeepLinkUrl();
    [DllImport("__Internal", EntryPoint = "ClearDeepLinkUrl")]
    static extern void ClearDeepLinkUrl();

    public void ReadUrl()
    {
        string _query = string.Empty;
#if UNITY_IOS && !UNITY_EDITOR
        _query = ReadDeepLinkUrl();
#elif UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass _urlClass = new AndroidJavaClass("es.belsadex.UnityPlayerOverride");
        _query = _urlClass.GetStatic<string>("query");
#elif UNITY_EDITOR
        SetTestUrl();
#endif
        Parse(_query);
    }

    private void OnFocus() {
        ReadUrl();
        if (HasDeeplink()) {
			Deeplink.DeeplinkOpen(OneSignalManager.pushID, GetParam("deeplink_id", string.Empty));

			if (OnDeeplinkFocus != null) {
                OnDeeplinkFocus();
            }
		}
    }

    void RemoveUrl()
    {
#if UNITY_IOS && !UNITY_EDITOR
        ClearDeepLinkUrl();
#elif UNITY_ANDROID && !UNITY_EDITOR
        AndroidJavaClass _class = new AndroidJavaClass("es.belsadex.UnityPlayerOverride");
        AndroidJavaObject _instance = _class.GetStatic<AndroidJavaObject>("instance");
        _instance.Call("clearQuery");
#endif
    }
}
