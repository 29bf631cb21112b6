/*
 * Every public request method builds a JSON body, often starting from the shared device,
 * attribution and cohort fields, and hands it to a new RalrezoRequest together with a success
 * handler and a failure handler picked for that endpoint. The handlers turn the response text into
 * a call on the caller's onResultRequest with a flag, the raw text and an int array of codes.
 * Sign-up, login, session renewal and user refresh all end in SetUser, which swaps the user held
 * by RalrezoManager and stores its JSON in PlayerPrefs. Initialize must run before any request,
 * because every request passes the static m_api and the constructor sets the shared cookie path.
 */
using UnityEngine;
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Linq;
using DG.Tweening;
using static Belsadex.Bravetor.Analytics.Events;

/// <summary>
/// Bundles a WebRequest with its outcome text, success flag, error codes and raw bytes; the default
/// constructor leaves ErrorCodes and data null, and the three-argument one leaves webRequest and
/// data null.
/// </summary>
public class RalrezoRequestState {
	public WebRequest webRequest;
	public string Message;
	public bool Result;
	public int[] ErrorCodes;
	public byte[] data;

	public RalrezoRequestState() {
		webRequest = null;
		Message = String.Empty;
		Result = false;
	}
	public RalrezoRequestState( bool result, string txt, int[] errorCodes ) {
		Message = txt;
		Result = result;
		ErrorCodes = errorCodes;
	}
}


/// <summary>
/// Builds request bodies for the account service, sends them through RalrezoRequest, and turns the
/// responses into the shared user state and the on-disk session cookies.
/// </summary>
public class RalrezoAPI {
	//User data
	private const string USER            = "user";
	private const string ANONYMOUSID     = "anonymous_id";
	private const string EMAIL           = "email";
	private const string PASSWORD        = "password";
	private const string SUBSCRIPTIONID  = "subscription_id";
	//Device data
	private const string OS              = "os";
	private const string DEVICE          = "device";
	private const string PLATFORM        = "platform";
	private const string GAME            = "game";
	private const string IDFA            = "idfa";
	private const string IDFV            = "idfv";
	//Parent data
	private const string FULLNAME        = "fullname";
	//Version
	private const string VERSION         = "last_app_version";
	//Language
	private const string LANGUAGE        = "languageDevice";
	//Store
	private const string APPSTORE        = "appstore";
	//Attribution
	private const string TRACKERTOKEN    = "tracker_token";
	private const string TRACKERNAME    = "tracker_name";
	private const string NETWORK    = "network";
	private const string ADGROUP    = "adgroup";
	private const string CREATIVE    = "creative";
	private const string CAMPAIGN    = "campaign";
	private const string REFERRAL_USER_ID    = "referral_user_id";
	private const string EID         = "eid";
	private const string STICKY      = "sticky";
	private const string EXPERIMENT  = "experiment";
	//Receipt Data
	private const string CURRENCY    = "currency";
	private const string PRICE       = "price";
	private const string MONTHS      = "months";
	private const string TOKEN       = "token";
	private const string ORDERID     = "order_id";
	private const string PRODUCTID   = "product_id";
	//Child data
	private const string CHILD       = "child";
	private const string NAME        = "name";
	private const string AGE         = "age";
	private const string GENDER      = "gender";
	private const string LEVEL       = "level";

	private const string FBTOKEN     = "fb_auth_token";

	private const string SOURCE = "subscription_source";
	private const string FEATURE = "subscription_feature";

	private const string USERID = "user_id";
	private const string RECEIPT = "receipt";
	private const string DATA = "data";

	private const string COHORT = "cohort";
	private const string ONESIGNAL_ID = "onesignal_id";
	private const string CHILD_NESTED_ATTR = "children_attributes";
	private const string IDFA_NESTED_ATTR = "idfas_attributes";

	private const string TUTORIAL_PASSED = "tutorial_passed";
	private const string APP_STATE = "app_state";
	private const string CHANGE_APP_STATE_DATE = "change_app_state_date";
	private const string ID = "id";
	private const int _Timeout = 5000;

	/// <summary>
	/// Static initializers run in textual order, so this must stay above the URLs built from it;
	/// moved below them, it would still be null when they are built and they would become bare
	/// paths such as "/users".
	/// </summary>
	public static string MONKIAPIDOMAIN = Config.RalrezoApiDomain + "/" + Config.APIVERSION;
	private static string URL_SIGNUP = MONKIAPIDOMAIN + "/users";
	private static string URL_LOGIN = MONKIAPIDOMAIN + "/users/login";
	private static string URL_LOGOUT = MONKIAPIDOMAIN + "/users/logout";
	public static string URL_EVENTS = MONKIAPIDOMAIN + "/events";
	/// <summary>
	/// The literal ID segment is swapped for the user id in CreateChild, so the path becomes e.g.
	/// /users/42/children.
	/// </summary>
	private static string URL_CHILDREN = MONKIAPIDOMAIN + "/users/ID/children";
	/// <summary>
	/// EmailExist appends the escaped address after the equals sign.
	/// </summary>
	private static string URL_CHECK_EMAIL = MONKIAPIDOMAIN + "/users?email=";
	private static string URL_RENOVATE_SESSION = MONKIAPIDOMAIN + "/renovate_session";
	private static string URL_RESET_PASSWORD = MONKIAPIDOMAIN + "/users/password";
	private static string URL_RECEIPT_SEND = MONKIAPIDOMAIN + "/receipts";
	private static string URL_RERPORTS_DATA = MONKIAPIDOMAIN + "/reportsData";
	public static string URL_RERPORTS = MONKIAPIDOMAIN + "/reports";
	/// <summary>
	/// The #ID# marker is swapped for the user id by UpdateTutorialPassed and ChangeAppState.
	/// </summary>
	private static string URL_UPDATE_USER = MONKIAPIDOMAIN + "/users/#ID#";
	/// <summary>
	/// This and the URLs below it that start from Config.RalrezoApiDomain skip the API version
	/// segment.
	/// </summary>
	public static string URL_WHOAMI = Config.RalrezoApiDomain + "/whoami";
	/// <summary>
	/// GetCurrentUser fills {0} with the user id and {1} with the game name through String.Format.
	/// </summary>
	private static string URL_USERINFO = Config.RalrezoApiDomain + "/users/{0}?user[game]={1}";
	private static string URL_SHARE_CONTACTS = Config.RalrezoApiDomain + "/share_contacts";
	private static string URL_GALROTRO_BUY = Config.RalrezoApiDomain + "/partners/galrotro/buy";
	private static string URL_GALROTRO_BUY_STATUS = Config.RalrezoApiDomain + "/partners/galrotro/payment_status";
	private static string URL_CREATE_TICKET = Config.RalrezoApiDomain + "/create_ticket";
	private static string URL_RATE_REWARDS = MONKIAPIDOMAIN + "/rate_rewards";

	/// <summary>
	/// Both lists hold exact full URLs and rely on the fields above already being set; a URL with a
	/// query string or a substituted id never matches an entry.
	/// </summary>
	public static readonly string[] IGNORE_RECEIVED_COOKIE_URLS = new string[] {URL_EVENTS, URL_WHOAMI};
	public static readonly string[] IGNORE_SEND_COOKIE_URLS = new string[] {URL_SIGNUP, URL_LOGIN, URL_RESET_PASSWORD};

	public static RalrezoIAP m_ralrezoIAP = null;
	/// <summary>
	/// Static but assigned by the instance constructor, so it is null until the first instance
	/// exists.
	/// </summary>
	private static string cookiePath;
	/// <summary>
	/// Holds the session cookies in memory; restoreCookies refills it from disk and deleteCookie or
	/// failRenovate can leave it null.
	/// </summary>
	private CookieCollection m_cookies;

	private RalrezoAPI() {
		cookiePath = AppController.GetPersistentDataPath() + "/cookie";
		InitCertificateValidation();
	}

	// semi-singleton
	private static RalrezoAPI m_api = null;

	/// <summary>
	/// Creates the instance on first use, so the RalrezoManager lookup in Initialize also happens
	/// on that first call.
	/// </summary>
	public static RalrezoAPI getInstance() {
		if (m_api == null) Initialize();
		return m_api;
	}

	/// <summary>
	/// Each call builds a fresh instance, so cookies held by the old one are dropped and the
	/// certificate callback is installed again.
	/// </summary>
	public static void Initialize() {
		m_api = new RalrezoAPI ();
		// This needs a scene object named RalrezoManager that has a RalrezoIAP component.
		// Otherwise Find returns null and GetComponent throws.
		m_ralrezoIAP = UnityEngine.GameObject.Find("RalrezoManager").GetComponent<RalrezoIAP>();
	}

	/// <summary>
	/// The setter writes the file at once, but the native cookie update is queued for the main
	/// thread and reads m_cookies only when it runs.
	/// </summary>
	public CookieCollection COOKIES {
		get {
			return m_cookies;
		}
		set {
			m_cookies = value;
			saveCookieToFile ();
			RalrezoManager.RunOnMainThread (delegate() {
				NativeCookieManager.GetInstance().UpdateCookies(m_cookies);
			});
		}
	}

	#region Certificate Validation

	public static string[] validDomains = new string[] {
		"amazonaws.com",
		"belsadex.com"
	};

	private static RemoteCertificateValidationCallback uh;
	private static void InitCertificateValidation() {
		// This callback is set on ServicePointManager, so it decides for every WebRequest in the
		// process; it accepts a certificate only when the platform reports no policy errors, so a
		// name mismatch or broken chain fails the request.
		ServicePointManager.ServerCertificateValidationCallback = (object sender, X509Certificate certificate,  X509Chain chain, SslPolicyErrors sslPolicyErrors) =>  { 
			bool isValid = false;

			if (sslPolicyErrors == SslPolicyErrors.None) {
				isValid = true;
			}

			return isValid;
		};
	}

	#endregion
	
	#region Cookie Handle

	/// <summary>
	/// Replaces the whole file on each save; any error is logged and swallowed, so callers never
	/// see a failed save.
	/// </summary>
	private void saveCookieToFile()
	{
		try {
			using (StreamWriter sw = new StreamWriter(cookiePath)) {
				sw.Write(serializeCookie(m_cookies));
				sw.Close();
			}
		} catch (Exception ex) {
			DebugSystem.LogError("saveCookieToFile", "Error => " + ex.Message);
		}

	}

	/// <summary>
	/// Writes four newline-ended lines per cookie, name, value, path, domain, read from m_cookies;
	/// e.g. a cookie session=42 with path / and domain d becomes "session\n42\n/\nd\n".
	/// restoreCookies relies on exactly this order.
	/// </summary>
	private string serializeCookie(CookieCollection container) {
		string cookieTxt = string.Empty;
		for (int i = 0; i < m_cookies.Count;i++) {
			Cookie cookie = m_cookies[i];
			cookieTxt += cookie.Name + "\n" + cookie.Value + "\n" + cookie.Path + "\n" + cookie.Domain + "\n";
		}
		return cookieTxt;
	}

	/// <summary>
	/// m_cookies is cleared only when the file exists, but the native cookie store is cleared
	/// either way.
	/// </summary>
	public void deleteCookie()
	{
		if (File.Exists(cookiePath)) {
			m_cookies = null;
			File.Delete(cookiePath);
		}
		NativeCookieManager.GetInstance ().ClearCookies ();
	}

	/// <summary>
	/// Starts from an empty collection, so a missing or unreadable file leaves no cookies and only
	/// a logged error, and an exception partway keeps the cookies read before it. It fills
	/// m_cookies directly, without the COOKIES setter, so neither the file nor the native store is
	/// touched.
	/// </summary>
	public void restoreCookies()
	{
		m_cookies = new CookieCollection();
		try {
			using (StreamReader sr = new StreamReader(cookiePath)) {
				while(!sr.EndOfStream) {
					// Arguments are evaluated left to right, so the four ReadLine calls take name,
					// value, path and domain in the order serializeCookie wrote them.
					Cookie cookie = new Cookie(sr.ReadLine(),sr.ReadLine(),sr.ReadLine(),sr.ReadLine());
					m_cookies.Add(cookie);
				}
				sr.Close();
			}
		} catch (Exception ex) {
			DebugSystem.LogError("restoreCookies", "Error => " + ex.Message);
		}
	}

	#endregion

	#region Logic Class

	/// <summary>
	/// Builds the shared fields most sign-up and update bodies start from; callers add their own
	/// keys and wrap the result under "user".
	/// </summary>
	private JSON getUserInfoToSend() {
		JSON js = new JSON();
		js[OS] = ContextAPI.os;
		js[DEVICE] = ContextAPI.deviceModel;
		js[GAME] = ContextAPI.game;
		js[VERSION] = ContextAPI.versionCode;
		js[COHORT] = RalrezoManager.GetInstance().user.cohort;
		js[LANGUAGE] = Localization.deviceISOCode;
		// The experiment id is sent only for sticky users; otherwise the eid key is left out
		// entirely.
		if (RalrezoManager.GetInstance().user.Sticky) js[EID] = RalrezoManager.GetInstance().user.ExperimentID;
		// Attribution values come from PlayerPrefs and are empty strings when never stored.
		js[TRACKERTOKEN] = PlayerPrefs.GetString("attributionTrackerToken", String.Empty);
		js[TRACKERNAME] = PlayerPrefs.GetString("attributionTrackerName", String.Empty);
		js[NETWORK] = PlayerPrefs.GetString("attributionNetwork", String.Empty);
		js[ADGROUP] = PlayerPrefs.GetString("attributionAdgroup", String.Empty);
		js[CREATIVE] = PlayerPrefs.GetString("attributionCreative", String.Empty);
		js[CAMPAIGN] = PlayerPrefs.GetString("attributionCampaign", String.Empty);
		js[REFERRAL_USER_ID] = ReferralMgr.GetInstance().GetInvitedByUserId();
		
		JSON nested = new JSON();
		nested[IDFA] = ContextAPI.idfa;
		nested[IDFV] = ContextAPI.idfv;

		// IDFA and IDFV travel as a one-element array under the nested attributes key rather than
		// as plain fields.
		js[IDFA_NESTED_ATTR] = new JSON[] { nested };

		js[APPSTORE] = Config.platform.ToString();
		return js;
	}

	//Cookies Ignore
	public static bool ShouldIgnoreSendCookie(string url) {
		// Exact string match, so only the three listed URLs as written qualify.
		return Array.IndexOf(IGNORE_SEND_COOKIE_URLS, url) != -1;
	}

	public static bool ShouldIgnoreReceivedCookie(string url) {
		return Array.IndexOf(IGNORE_RECEIVED_COOKIE_URLS, url) != -1;
	}

	#endregion

	#region Request Methods

/// <summary>
/// Checks the start connection.
/// </summary>
/// <param name="callBack">Call back.</param>
	public void CheckStartConnection(onResultRequest callBack)
	{
		// Passes 1 where the other requests pass 3, and failures go through whoamiFail.
		new RalrezoRequest( m_api, URL_WHOAMI, new JSON(), callBack, genericSuccess, whoamiFail, "GET", 1, null);
	}
	/// <summary>
	/// The Facebook token is added beside "user" only when FBManager holds a non-empty one; success
	/// runs through successCreateLogin.
	/// </summary>
	public void CreateAndLoginUser(string email, string password, string name, string anonymousID, onResultRequest callBack)
	{
		JSON userInfo = getUserInfoToSend();
		userInfo[EMAIL] = email;
		userInfo[PASSWORD] = password;
		userInfo[FULLNAME] = name;
		userInfo[ANONYMOUSID] = anonymousID;

		JSON js = new JSON();
		js[USER] = userInfo;
		if (FBManager.getAuthToken() != String.Empty) js[FBTOKEN] = FBManager.getAuthToken();

		new RalrezoRequest( m_api, URL_SIGNUP, js, callBack, successCreateLogin, genericFail, "POST", 3, null);
	}

	/// <summary>
	/// Signs up with the anonymous child as the single nested child and adds educatorData directly
	/// to the fields collection rather than through the indexer.
	/// </summary>
	public void CreateAndLoginEducator(string email, string password, string name, string anonymousID, JSON educatorData, onResultRequest callBack)
	{
		JSON userInfo = getUserInfoToSend();
		userInfo[EMAIL] = email;
		userInfo[PASSWORD] = password;
		userInfo[FULLNAME] = name;
		userInfo[ANONYMOUSID] = anonymousID;

		Child child = Child.getAnonymousChild();
		JSON jsChild = new JSON();
		jsChild[NAME] = child.name;
		jsChild[AGE] = child.age;
		jsChild[GENDER] = child.gender.ToString();
		jsChild[LEVEL] = child.level;
		userInfo[CHILD_NESTED_ATTR] = new JSON[] {jsChild};

		userInfo.fields.Add("educator_attributes", educatorData);

		JSON js = new JSON();
		js[USER] = userInfo;

		if (FBManager.getAuthToken() != String.Empty) js[FBTOKEN] = FBManager.getAuthToken();

		new RalrezoRequest( m_api, URL_SIGNUP, js, callBack, successCreateLogin, genericFail, "POST", 3, null);
	}
	
	public void CreateAndLoginUserWithChildren(string email, string password, string name, string anonymousID, Child child, onResultRequest callBack)
	{
		JSON userInfo = getUserInfoToSend();
		userInfo[EMAIL] = email;
		userInfo[PASSWORD] = password;
		userInfo[FULLNAME] = name;
		userInfo[ANONYMOUSID] = anonymousID;
		JSON jsChild = new JSON ();
		jsChild [NAME] = child.name;
		jsChild [AGE] = child.age;
		jsChild [GENDER] = child.gender.ToString();
		jsChild [LEVEL] = child.level;
		userInfo [CHILD_NESTED_ATTR] = new JSON[] { jsChild };

		JSON js = new JSON();
		js[USER] = userInfo;

		if (FBManager.getAuthToken () != String.Empty) js [FBTOKEN] = FBManager.getAuthToken ();

		new RalrezoRequest( m_api, URL_SIGNUP, js, callBack, successCreateLogin, genericFail, "POST", 3, null);
	}

	/// <summary>
	/// Builds its own small body instead of getUserInfoToSend, so attribution, cohort and language
	/// are not sent on login.
	/// </summary>
	public void Login(string email, string password, onResultRequest callBack )
	{
		JSON userInfo = new JSON();
		userInfo[EMAIL] = email;
		userInfo[PASSWORD] = password;
		userInfo[VERSION] = ContextAPI.versionCode;
		userInfo[IDFA] = ContextAPI.idfa;
		userInfo[IDFV] = ContextAPI.idfv;
		userInfo[GAME] = ContextAPI.game;
		userInfo[ONESIGNAL_ID] = PlayerPrefs.GetString("oneSignalUserID", String.Empty);

		JSON js = new JSON();
		js[USER] = userInfo;

		new RalrezoRequest( m_api, URL_LOGIN, js, callBack, successCreateLogin, genericFail, "POST", 3, null);
	}

	/// <summary>
	/// Uses the sign-up URL, not the login URL, with the token at the top level beside "user".
	/// </summary>
	public void LoginWithFb(string fbToken, string anonymousID, onResultRequest callBack )
	{
		JSON userInfo = getUserInfoToSend();
		userInfo [ANONYMOUSID] = anonymousID;
		JSON js = new JSON ();
		js [USER] = userInfo;
		js [FBTOKEN] = fbToken;

		new RalrezoRequest( m_api, URL_SIGNUP, js, callBack, successCreateLogin, genericFail, "POST", 3, null);
	}

	/// <summary>
	/// Rebuilds the user from the JSON stored by SetUser, keeping the current session id. It
	/// returns true and replaces the shared user only when a stored user exists and is Subscribed;
	/// cookies are restored whenever a stored user exists, even if it is not subscribed.
	/// </summary>
	public bool LoginOffline()
	{
		bool success = User.IsUserInPlayerprefs();
		if(success) {
			JSON js = new JSON();
			js.serialized = User.LoadFromPlayerPrefs();

			User user = User.ParseUserJSON(js);
			user.sessionID = RalrezoManager.GetInstance().user.sessionID;			
			JSON[] childrenJs = js.ToArray<JSON>("childs");
			for (int i = 0; i < childrenJs.Length; i++) {
				user.addChild(Child.ParseJsonChild(childrenJs[i]));
			}
			user.loadCurrentChild();
			success = user.Subscribed;
			restoreCookies();
			if(success) RalrezoManager.GetInstance().user = user;
		}
		return success;
	}

	/// <summary>
	/// Sends the child as a one-element nested array and sets the IDFA array again with the same
	/// values getUserInfoToSend already placed; the top-level token is read from FBManager.
	/// </summary>
	public void LoginWithFbWithChildren(string fbToken, string anonymousID, Child child, onResultRequest callBack)
	{
		JSON userInfo = getUserInfoToSend();
		userInfo[ANONYMOUSID] = anonymousID;
		JSON jsChild = new JSON ();
		jsChild[NAME] = child.name;
		jsChild[AGE] = child.age;
		jsChild[GENDER] = child.gender.ToString();
		jsChild[LEVEL] = child.level;
		userInfo[CHILD_NESTED_ATTR] = new JSON[] { jsChild };
		JSON idfa = new JSON ();
		idfa [IDFA] = ContextAPI.idfa;
		idfa[IDFV] = ContextAPI.idfv;
		userInfo [IDFA_NESTED_ATTR] = new JSON[] { idfa };

		JSON js = new JSON ();
		js [USER] = userInfo;
		js [FBTOKEN] = FBManager.getAuthToken ();

		new RalrezoRequest(m_api, URL_SIGNUP, js, callBack, successCreateLogin, genericFail, "POST", 3, null);
	}

	/// <summary>
	/// Only tells the server; the in-memory cookies, the cookie file and the shared user stay as
	/// they are until deleteCookie or a new login.
	/// </summary>
	public void Logout(onResultRequest callBack)
	{
		new RalrezoRequest(m_api, URL_LOGOUT, new JSON(), callBack, genericSuccess, genericFail, "DELETE", 3, null);
	}

	public void EmailExist(string email, onResultRequest callBack)
	{
		new RalrezoRequest( m_api, URL_CHECK_EMAIL + Uri.EscapeDataString(email ?? String.Empty), new JSON(), callBack, genericSuccess, genericFail, "GET", 3, null);
	}

	public void rememberPassword(string email, onResultRequest callBack)
	{
		JSON userInfo = new JSON();
		userInfo[EMAIL] = email;
		JSON js = new JSON();
		js[USER] = userInfo;
		// This URL is one of the send-ignored ones, as are sign-up and login.
		new RalrezoRequest(m_api, URL_RESET_PASSWORD, js, callBack, genericSuccess, genericFail, "POST", 3, null);
	}

	/// <summary>
	/// Body shape is {"child": {name, age, gender, level}}; on success successCreateChild adds the
	/// parsed child to the shared user.
	/// </summary>
	public void CreateChild(User user, Child child, onResultRequest callBack)
	{
		JSON js = new JSON();
		js[NAME] = child.name;
		js[AGE] = child.age;
		js[GENDER] = child.gender.ToString();
		js[LEVEL] = child.level;

		JSON jsChild = new JSON();
		jsChild[CHILD] = js;

		string URL = URL_CHILDREN.Replace("ID", user.id.ToString());
		new RalrezoRequest( m_api, URL, jsChild, callBack, successCreateChild, genericFail, "POST", 3, null);
	}

	/// <summary>
	/// A null or empty json string leaves the body as an empty JSON object; numRetries goes
	/// straight through as the count argument, 3 by default.
	/// </summary>
	public void SendEvent( string json, onResultRequest callBack, int numRetries = 3) {
		JSON js = new JSON();
		if (json != null && json != string.Empty) js.serialized = json;
		int retries = numRetries;
		new RalrezoRequest( m_api, URL_EVENTS, js, callBack, genericSuccess, eventsFail, "POST", retries, null);
	}

	/// <summary>
	/// Without a cookie file the callback is called at once with false and no codes, and no request
	/// is made. Cookies are reloaded before the request so the stored session travels with it.
	/// </summary>
	public void RenovateSession(onResultRequest callBack)
	{
		if (!File.Exists(cookiePath)) {
			callBack(false, String.Empty, new int[]{ });
			return;
		}
		restoreCookies();
		JSON userInfo = new JSON();
		userInfo[VERSION] = ContextAPI.versionCode;
		userInfo[IDFA] = ContextAPI.idfa;
		userInfo[IDFV] = ContextAPI.idfv;
		userInfo[GAME] = ContextAPI.game;
		userInfo[ANONYMOUSID] = RalrezoManager.GetInstance().user.anonymousID;
		userInfo[ONESIGNAL_ID] = PlayerPrefs.GetString("oneSignalUserID", String.Empty);

		JSON js = new JSON();
		js[USER] = userInfo;
		new RalrezoRequest(m_api, URL_RENOVATE_SESSION, js, callBack, successCreateLogin, genericFail, "POST", 3, null);
	}

	public void sendReceipt(JSON data, onResultRequest callBack)
	{
		DebugSystem.Log("Send receipt");
		new RalrezoRequest(m_api, URL_RECEIPT_SEND, data, callBack, genericSuccess, genericFail, "POST", 3, null);
	}

	/// <summary>
	/// Reads user_id from inside the "receipt" object, the shape createReceipt produces.
	/// </summary>
	public string getReceiptUserId(JSON data)
	{
		return data.ToJSON(RECEIPT).ToString(USERID);
	}

	/// <summary>
	/// Builds the receipt body without sending it; pass the result to sendReceipt(JSON, ...).
	/// </summary>
	public JSON createReceipt(int months, string token, string orderID, string productID, double price, string platform) {
		
		JSON receiptData = new JSON ();
		receiptData[USERID] = RalrezoManager.GetInstance().user.id;
		receiptData[IDFA] = ContextAPI.idfa;
		receiptData[PLATFORM] = platform;

		receiptData[MONTHS] = months;
		receiptData[TOKEN] = token;
		receiptData[ORDERID] = orderID;

		// In the dev environment an empty order id is replaced by a fixed placeholder string.
		if (Config.DevEnv() && string.IsNullOrEmpty(orderID)) {
			receiptData[ORDERID] = "GPA-PREPRODUCTION";
		}
		receiptData[PRODUCTID] = productID;
		// double.ToString() follows the current culture, so 4.99 is written as "4,99" under a
		// culture with a comma decimal separator.
		receiptData[PRICE] = price.ToString ();
		receiptData [EXPERIMENT] = RalrezoManager.GetInstance ().user.ExperimentName;
		receiptData[CURRENCY] = RalrezoManager.GetInstance().user.currency;
		receiptData[SOURCE] = SubscriptionInterfaceMgr.getInstance().sourceForEvent;
		receiptData[FEATURE] = SubscriptionInterfaceMgr.getInstance().featureForEvent;

		JSON js = new JSON ();
		js [RECEIPT] = receiptData;

		return js;
	}

	/// <summary>
	/// Builds and sends in one step; unlike createReceipt it adds no experiment name and keeps an
	/// empty order id as it is.
	/// </summary>
	public void sendReceipt(DateTime receipt, int months, string token, string orderID, string productID, double price, string platform, onResultRequest callBack)
	{
		JSON receiptData = new JSON ();
		receiptData[USERID] = RalrezoManager.GetInstance().user.id;
		receiptData[IDFA] = ContextAPI.idfa;
		receiptData[PLATFORM] = platform;

		receiptData[MONTHS] = months;
		receiptData[TOKEN] = token;
		receiptData[ORDERID] = orderID;
		receiptData[PRODUCTID] = productID;
		receiptData[PRICE] = price.ToString ();
		receiptData[CURRENCY] = RalrezoManager.GetInstance().user.currency;
		receiptData[SOURCE] = SubscriptionInterfaceMgr.getInstance().sourceForEvent;
		receiptData[FEATURE] = SubscriptionInterfaceMgr.getInstance().featureForEvent;

		JSON js = new JSON ();
		js [RECEIPT] = receiptData;

		DebugSystem.Log("Send receipt");
		new RalrezoRequest(m_api, URL_RECEIPT_SEND, js, callBack, genericSuccess, genericFail, "POST", 3, null);
	}

	public void getReportsData( onResultRequest callBack) {
		new RalrezoRequest( m_api, URL_RERPORTS_DATA, new JSON(), callBack, genericSuccess, genericFail, "GET", 3, null);
	}

	public void GetCurrentUser(onResultRequest callBack)
	{
		String url = String.Format (URL_USERINFO, RalrezoManager.GetInstance().user.id, ContextAPI.game);

		// Passes null as the body where other requests pass an empty JSON; success runs through
		// successRefreshUser, which reads the "user" object.
		new RalrezoRequest( m_api, url, null, callBack, successRefreshUser, genericFail, "GET", 3, null);
	}
	
	public void UpdateTutorialPassed(bool tutorialPassed, onResultRequest callBack) {
		// Sends the full shared field set again along with the flag, via PUT to the user's own
		// URL.
		JSON userInfo = getUserInfoToSend();
		userInfo[TUTORIAL_PASSED] = tutorialPassed;

		JSON js = new JSON();
		js[USER] = userInfo;
		
		string URL = URL_UPDATE_USER.Replace("#ID#", RalrezoManager.GetInstance().user.id);
		
		new RalrezoRequest(m_api, URL, js, callBack, genericSuccess, genericFail, "PUT", 3, null);
	}
	
	public void ChangeAppState(int newState, onResultRequest callBack) {
		JSON userInfo = getUserInfoToSend();
		userInfo[APP_STATE] = newState;
        // Stores the time of the change as a Unix timestamp in seconds beside the new state.
        userInfo[CHANGE_APP_STATE_DATE] = ExtendedMethods.GetUnixTimestamp(ExtendedMethods.TimeMeasure.Second, true);

        JSON js = new JSON();
		js[USER] = userInfo;

        string URL = URL_UPDATE_USER.Replace("#ID#", RalrezoManager.GetInstance().user.id);
        new RalrezoRequest(m_api, URL, js, callBack, genericSuccess, genericFail, "PUT", 3, null);
	}
	
	/// <summary>
	/// Writes user_id into the caller's JSON object, so the caller sees that key afterwards.
	/// </summary>
	public void ShareContacts(JSON js, onResultRequest callBack) {
		js[USERID] = RalrezoManager.GetInstance().user.id;
		new RalrezoRequest(m_api, URL_SHARE_CONTACTS, js, callBack, genericSuccess, genericFail, "POST", 3, null);
	}

	public void RateRewards(string campaignID, onResultRequest callBack) {
		JSON js = new JSON();
		js[USERID] = RalrezoManager.GetInstance().user.id;
		js[GAME] = ContextAPI.game;
		js[CAMPAIGN] = campaignID;
		new RalrezoRequest(m_api, URL_RATE_REWARDS, js, callBack, genericSuccess, genericFail, "POST", 3, null);
	}

	#endregion
	
	#region Auxiliar Methods

	/// <summary>
	/// Login-type responses carry the user under "info"; any exception here is reported as failure
	/// with an empty code array, not 998.
	/// </summary>
	void successCreateLogin( string jsonData, onResultRequest callback ) {
		try {
			JSON js = new JSON();
			js.serialized = jsonData;
			js = js.ToJSON("info");
			SetUser(js,callback);
		} catch( Exception e ) {
			DebugSystem.LogError("Fail creating Login", e.Message);
			callback(false, String.Empty, new int[]{ });
		}
	}	    

	/// <summary>
	/// Same as successCreateLogin except the user sits under "user" in the response.
	/// </summary>
	void successRefreshUser( string jsonData, onResultRequest callback ) {
		try {
			JSON js = new JSON();
			js.serialized = jsonData;
			js = js.ToJSON(USER);
			SetUser(js, callback);
		} catch( Exception e ) {
			DebugSystem.LogError("Fail Refreshing User", e.Message);
			callback(false, String.Empty, new int[]{ });
		}
	}

	/// <summary>
	/// Order matters: attribution is applied to the user still held by RalrezoManager, the parsed
	/// user takes over the current session id and gets its children and current child, its JSON is
	/// stored for LoginOffline, and only then does it replace the shared user before Crashlytics is
	/// configured. Any exception ends in a false callback with no codes.
	/// </summary>
	private void SetUser(JSON js, onResultRequest callback)
	{
		try {
			User user = User.ParseUserJSON(js);
			
			ParseUserAttribution(RalrezoManager.GetInstance().user, js);
			
			user.sessionID = RalrezoManager.GetInstance().user.sessionID;
			
			JSON[] childsJs = js.ToArray<JSON>("childs");
			for (int i = 0; i < childsJs.Length; i++) {
				user.addChild(Child.ParseJsonChild(childsJs[i]));
			}
			user.loadCurrentChild();
			User.SaveToPlayerPrefs(js);
			RalrezoManager.GetInstance().user = user;
			
			CrashlyticsSetup.Configure (null);
			
			callback(true, String.Empty, new int[]{ });
		} catch(Exception e) {
			DebugSystem.LogError("Set User", e.ToString());
			callback(false, String.Empty, new int[]{ });
		}
	}

	/// <summary>
	/// Keys match the PlayerPrefs names that getUserInfoToSend reads; a missing field is passed on
	/// as whatever js.ToString returns for it.
	/// </summary>
	private void ParseUserAttribution(User user, JSON js)
	{
		user.SetAttributionValue("attributionTrackerToken", js.ToString(TRACKERTOKEN));
		user.SetAttributionValue("attributionTrackerName", js.ToString (TRACKERNAME));
		user.SetAttributionValue("attributionNetwork", js.ToString (NETWORK));
		user.SetAttributionValue("attributionAdgroup", js.ToString (ADGROUP));
		user.SetAttributionValue("attributionCreative", js.ToString (CREATIVE));
		user.SetAttributionValue("attributionCampaign", js.ToString (CAMPAIGN));
	}

	#endregion
	
	#region Callback Methods
	/// <summary>
	/// Pulls the mcode array out of the response; e.g. {"mcode":[401]} yields [401]. Empty text or
	/// no codes yields [998] and sends an info log with the raw text. A null callback is skipped.
	/// </summary>
	private void genericFail(string txt, onResultRequest callBack) {
        int[] errorCodes = null;
        if (txt != String.Empty) {
			JSON js = new JSON();
            js.serialized = txt;
            errorCodes = js.ToArray<int>("mcode");
        }

        if (errorCodes == null || errorCodes.Length == 0) {
        	Belsadex.Bravetor.Analytics.Events.Logs.SendLogInfo("Server response without errors", txt);
            errorCodes = new int[] { 998 };
        }

		if (callBack!=null) callBack(false, txt, errorCodes);
	}

	/// <summary>
	/// Same as genericFail except that no info log is sent when codes are missing.
	/// </summary>
	private void eventsFail(string txt, onResultRequest callBack) {
		int[] errorCodes = null;
		if (txt != String.Empty) {
			JSON js = new JSON();
			js.serialized = txt;
			errorCodes = js.ToArray<int>("mcode");
		}

		if (errorCodes == null || errorCodes.Length == 0) {
			errorCodes = new int[] { 998 };
		}

		if (callBack!=null) callBack(false, txt, errorCodes);
	}

	/// <summary>
	/// Same handling as eventsFail, kept separate for the whoami check.
	/// </summary>
	private void whoamiFail(string txt, onResultRequest callBack) {
		int[] errorCodes = null;
		if (txt != String.Empty) {
			JSON js = new JSON();
			js.serialized = txt;
			errorCodes = js.ToArray<int>("mcode");
		}

		if (errorCodes == null || errorCodes.Length == 0) {
			errorCodes = new int[] { 998 };
		}
		if (callBack!=null) callBack(false, txt, errorCodes);
	}
	
	/// <summary>
	/// Parses without the empty-text check and drops m_cookies directly, leaving the cookie file
	/// and native cookies untouched.
	/// </summary>
	private void failRenovate(string txt, onResultRequest callback)
	{
		JSON js = new JSON();
		js.serialized = txt;
		
		int[] codes = js.ToArray<int>("mcode");
		m_cookies = null;
		if (callback!=null) callback(false, txt, codes);	
	}

	/// <summary>
	/// Expects the created child under "child" in the response, adds it to the shared user and
	/// marks that user as no longer anonymous.
	/// </summary>
	private void successCreateChild(string txt, onResultRequest callback)
	{
		JSON jsChild = new JSON();
		jsChild.serialized = txt;
		jsChild = jsChild.ToJSON(CHILD);
		Child child = Child.ParseJsonChild(jsChild);

		User u = RalrezoManager.GetInstance().user;
		u.addChild(child);
		u.anonym = false;

		if (callback!=null) callback(true, txt, new int[]{ });
	}

	/// <summary>
	/// Passes the raw response text through with no codes.
	/// </summary>
	private void genericSuccess(string txt, onResultRequest callBack) {
		if (callBack!=null) callBack(true, txt, new int[]{ });
	}

	/// <summary>
	/// Behaves exactly like genericSuccess.
	/// </summary>
	private void recoverReceiptSuccess(string txt, onResultRequest callBack) {
		if (callBack!=null) callBack(true, txt, new int[]{});
	}

	#endregion

	#region Galrotro OneClickBuy
	public void GalrotroBuy(string id_store, onResultRequest callBack) {
		JSON js = new JSON();
		JSON galrotro = new JSON();
		// The store id is nested under a "galrotro" object.
		galrotro["id_store"] = id_store;
		js["galrotro"] = galrotro;
		new RalrezoRequest(m_api, URL_GALROTRO_BUY, js, callBack, genericSuccess, genericFail, "POST", 3, null);
	}
	/// <summary>
	/// Sends an empty nested "galrotro" object; the status check carries no fields of its own.
	/// </summary>
	public void GalrotroCheckBuy(onResultRequest callBack) {
		JSON js = new JSON();
		JSON galrotro = new JSON();
		js["galrotro"] = galrotro;
		new RalrezoRequest(m_api, URL_GALROTRO_BUY_STATUS, js, callBack, genericSuccess, genericFail, "POST", 3, null);
	}
	/// <summary>
	/// Goes through the ticket endpoint with a fixed subject and comment rather than a dedicated
	/// cancel endpoint.
	/// </summary>
	public void GalrotroCancelSubscription(onResultRequest callBack) {
		JSON js = new JSON();
		js["subject"] = "I want to cancel my galrotro subscription";
		js["comment"] = "I want to cancel my galrotro subscription";
		new RalrezoRequest(m_api, URL_CREATE_TICKET, js, callBack, genericSuccess, genericFail, "POST", 3, null);
	}
	#endregion
}
