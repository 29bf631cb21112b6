/*
 * Tracks the current screen and popup and acts as a registry of UI controllers looked up by their
 * type. Setting CurrentPopup to a new value other than None raises OnPopupOpen. ClosePopup raises
 * OnPopupClose with the popup being closed, then resets it to None.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMgr : ILogicMgr {

    /// <summary>
    /// This is static, so registrations are shared by every UIMgr instance, with one controller per
    /// type.
    /// </summary>
    private static Dictionary<System.Type, object> controllers = new Dictionary<System.Type, object>();

    #region Events
    public event System.Action<UIPopupName> OnPopupOpen;
    public event System.Action<UIPopupName> OnPopupClose;
    #endregion Events
    #region Members
    private UIScreenName m_currentScreen;
    private UIPopupName m_currentPopup;
    #endregion Members
    #region Getters/Setters
    public UIScreenName CurrentScreen {
        get { return m_currentScreen; }
        set { m_currentScreen = value; }
    }
    public UIPopupName CurrentPopup {
        get { return m_currentPopup; }
        set {
            if(m_currentPopup != value && value != UIPopupName.None) {
                if(OnPopupOpen != null) {
                    OnPopupOpen(value);
                }
            }
            m_currentPopup = value;
        }
    }
    #endregion Getters/Setters
    
    #region Public methods
    public static UIMgr GetInstance() {
        return AppMgr.GetInstance().GetUIMgr();
    }

    public void AddController<T>(T controller) where T : Component {
        // A second controller of the same type is refused with a warning; RemoveController must
        // run first to replace it.
        if (!controllers.ContainsKey(typeof(T))) {
            controllers.Add(typeof(T), controller);
        }
        else {
            DebugSystem.LogWarning("UIMgr -> Trying to add " + typeof(T) + " when there is one already set up");
        }
    }

    public void RemoveController<T>() where T : Component {
        controllers.Remove(typeof(T));
    }
    public T GetController<T>() where T : Component {
        object controller = null;
        controllers.TryGetValue(typeof(T), out controller);

        // Returns null when no controller of that type is registered.
        return (T)controller;
    }

    public void ClosePopup() {
        if (OnPopupClose != null) {
            OnPopupClose(m_currentPopup);
        }
        // Setting the popup to None through the setter raises no open event.
        CurrentPopup = UIPopupName.None;
    }

    public bool IsPopupVisible() {
        return m_currentPopup != UIPopupName.None;
    }
    #endregion Public methods
}
