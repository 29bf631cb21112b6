/*
 * Wraps the Facebook Unity SDK behind a lazily created singleton, with each static method
 * forwarding to an underscore-prefixed instance method. Connect initializes the SDK if needed,
 * refreshes the access token and requests read permissions, raising the static OnFacebookConnect
 * event with the result. LoginPlatform and SignupPlatform send that token and the anonymous ID to
 * RalrezoAPI and raise OnPlatformConnect. The anonymous ID and a small child profile are also kept
 * in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

using Facebook.Unity;

using Belsadex.Bravetor.OnBoarding;

public class FBManager
{
    public delegate void OnFacebookConnectDelegate(IResult result);
    public static event OnFacebookConnectDelegate OnFacebookConnect;

    public delegate void OnPlatformResponseDelegate(bool success, string txt, int[] errors);
    public static event OnPlatformResponseDelegate OnPlatformConnect;

    public OnBoardingManager onBoarding;

    private bool facebookConnected;
    private IResult facebookLoginResult;

    private static string AnonyomousIDKey = "FB_Manager_Anonymous_ID";
    private static string ChildIDKey = "FB_Manager_Child";

    #region Singlenton
    /// <summary>
    /// Created on first use by _getInstance and never replaced afterwards.
    /// </summary>
    private static FBManager m_instance = null;
    public static FBManager _getInstance()
    {
        if (m_instance == null)
        {
            m_instance = new FBManager();
        }
        return m_instance;
    }

    #endregion

    public static void Init()
    {
        _getInstance()._Init();
    }

    public void _Init()
    {
        // Facebook Initialize
        if (!Facebook.Unity.FB.IsInitialized)
        {
            // The init callback activates the app only when the SDK reports itself initialized;
            // otherwise the failure is just logged.
            Facebook.Unity.FB.Init(() =>
            {
                if (Facebook.Unity.FB.IsInitialized)
                {
                    DebugSystem.Log("FB Initiated!");
                    Facebook.Unity.FB.ActivateApp();
                }
                else
                {
                    DebugSystem.Log("Failed to Initialize the Facebook SDK");
                }
            }, null, null);
        }
        else
        {
            Facebook.Unity.FB.ActivateApp();
        }

    }

    public static void Connect()
    {
        _getInstance()._Connect();
    }

    public void _Connect()
    {

        if (!Facebook.Unity.FB.IsInitialized)
        {
            _Init();
        }

        Facebook.Unity.FB.Mobile.RefreshCurrentAccessToken();
        // Requests the "email" and "user_friends" read permissions; the result arrives in
        // onFacebookConnect.
        Facebook.Unity.FB.LogInWithReadPermissions(new List<string>() { "email", "user_friends" }, onFacebookConnect);
    }

    public static void saveImportantInfo(OnBoardingUser user)
    {
        _getInstance()._saveImportantInfo(user);
    }

    /// <summary>
    /// Writes the anonymous ID and the child profile, then calls PlayerPrefs.Save once so both are
    /// stored together.
    /// </summary>
    public void _saveImportantInfo(OnBoardingUser user)
    {
        PlayerPrefs.SetString(AnonyomousIDKey, RalrezoManager.GetInstance().user.anonymousID);

        saveChildToPlayerPrefs(user);

        PlayerPrefs.Save();
    }



    public static bool isLogged()
    {
        return _getInstance()._isLogged();
    }
    public bool _isLogged()
    {
        return Facebook.Unity.FB.IsLoggedIn;
    }

    public static string getAuthToken()
    {
        return _getInstance()._getAuthToken();
    }

    public string _getAuthToken()
    {

        if (Facebook.Unity.AccessToken.CurrentAccessToken == null)
        {
            // With no current access token this returns an empty string, which LoginPlatform and
            // SignupPlatform send as is.
            return string.Empty;
        }
        else
        {
            return Facebook.Unity.AccessToken.CurrentAccessToken.TokenString;
        }
    }

    public static bool isInitialized()
    {
        return _getInstance()._isInitialized();
    }
    public bool _isInitialized()
    {
        return Facebook.Unity.FB.IsInitialized;
    }

    public static void LoginPlatform()
    {
        _getInstance()._LoginPlatform();
    }
    public void _LoginPlatform()
    {
        RalrezoAPI.getInstance().LoginWithFb(_getAuthToken(), RalrezoManager.GetInstance().user.anonymousID, onPlatformConnect);
    }

    public static void SignupPlatform(Child c)
    {
        _getInstance()._SignupPlatform(c);
    }
    public void _SignupPlatform(Child c)
    {
        RalrezoAPI.getInstance().LoginWithFbWithChildren(_getAuthToken(), RalrezoManager.GetInstance().user.anonymousID, c, onPlatformConnect);
    }

    public static void Logout()
    {
        _getInstance()._Logout();
    }

    public void _Logout()
    {
        // Logout is skipped when not logged in, and an SDK exception is logged under
        // "Facebook_Logout_Fails" instead of being thrown.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            try
            {
                Facebook.Unity.FB.LogOut();
            }
            catch (System.Exception e)
            {
                DebugSystem.LogError("Facebook_Logout_Fails", e.Message);
            }
        }
    }

    public static bool userAllreadyLogged()
    {
        // True from the second sign-in onward: a SigninCount of 1 gives false and 2 gives true.
        return (RalrezoManager.GetInstance().user.SigninCount > 1);
    }

    private void onFacebookConnect(IResult result)
    {
        OnFacebookConnect(result);
    }

    private void onPlatformConnect(bool success, string txt, int[] errors)
    {
        OnPlatformConnect(success, txt, errors);
    }

    private void saveChildToPlayerPrefs(OnBoardingUser user)
    {

        // Stores the profile as {"CHILD": {"GENDER", "LEVEL", "AGE"}}, with the gender as its
        // integer value.
        JSON json = new JSON();
        JSON childJson = new JSON();
        childJson["GENDER"] = (int)user.gender;
        childJson["LEVEL"] = user.level;
        childJson["AGE"] = user.age;

        json["CHILD"] = childJson;

        PlayerPrefs.SetString(ChildIDKey, json.serialized);
    }

    public static Child getSavedChild()
    {
        // Starts from the anonymous child, which is returned unchanged when nothing was saved.
        Child retVal = Child.getAnonymousChild();

        if (!PlayerPrefs.HasKey(ChildIDKey))
        {
            return retVal;
        }

        string prefsJson = PlayerPrefs.GetString(ChildIDKey);

        JSON auxJson = new JSON();
        auxJson.serialized = prefsJson;

        JSON childJson = auxJson.ToJSON("CHILD");

        retVal.age = childJson.ToInt("AGE");
        retVal.level = childJson.ToInt("LEVEL");
        // The gender was saved as a number, and Enum.Parse accepts numeric text, so a stored 1
        // maps back to the enum member with value 1.
        retVal.gender = (Child.GenderApi)System.Enum.Parse(typeof(Child.GenderApi), childJson.ToString("GENDER"));

        return retVal;
    }

    public static string getSavedAnonymousID()
    {
        // PlayerPrefs.GetString returns an empty string when no ID was saved.
        return PlayerPrefs.GetString(AnonyomousIDKey);
    }
}
