using UnityEngine;
using SecPlayerPrefs;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;
using System.Linq;

/// <summary>
/// Holds the account holder's profile as parsed from the server JSON or created fresh for an
/// anonymous install. Child profiles, experiment assignment and the current child selection all
/// live here.
/// </summary>
public class User{

	public const string PLAYERPREF_KEY_CURRENT_CHILD_ID = "current-child";
	public const string PLAYERPREF_KEY_CURRENT_USER_ID  = "current-user-id";
	
	private const string PLAYERPREF_KEY = "userJson";

	private static bool cohortTestEnable = false;
	private static string cohortTestName;

	/// <summary>
	/// Types of App Subscription State the user can have
	/// - TRIAL means that the user is trialing and the premium features are available
	/// - PREMIUM means that the user has paid and the premium features are 100% of the time available
	/// - BASIC means that the premium features are not available
	/// </summary>
	public enum AppStateType {UNKNOWN = -1, STAND_ALONE = 0, BASIC = 1, TRIAL = 2, PREMIUM = 3};
	
	private string m_id = string.Empty;
	private List<Child> m_childs;
	private string m_password;
	private int m_currentChild;
	private string m_session_id = string.Empty;
	private string m_email = "Sin_email@placeholder.example";
	private bool m_subscribed;
	private string m_signup_provider = string.Empty;
	private string m_country = string.Empty;
	private System.DateTime m_subscription_expiration_date;
	private System.DateTime m_subscription_date;
	private string m_cohort = string.Empty;
	private string ad_group = string.Empty;
	private string ad_group_code = string.Empty;
	private bool m_anonym = true;
	private string m_anonymousID = string.Empty;
	private System.DateTime m_createDate;
	private string m_createDateString;
	private string m_currency;
	private System.DateTime m_timeStartApp;
	private bool m_tutorialPassed = false;
	private int m_signinCount = 0;
	private AppStateType m_appState = AppStateType.BASIC;
	private int m_changeAppStateTs = 0;
	private string m_maxLessonUnlocked = string.Empty;
	private List<string> m_lessonsUnlocked = null;
	private bool m_fromGalrotro = false;

	private bool m_trial_enjoyed = false;
	
	private string m_referralUserId;
	private string m_promotionCampaign;
	private List<RewardDef> m_rewards;

	private string m_customer_status;

	private string m_experimentID = "baseline";

	private string m_experimentName = string.Empty;

	public Dictionary<string, string> AttributionVars;

	#region Properties

	public string id 
	{
		get{ return m_id; }
		set
		{
			this.m_id = value;
			// Setting the id also writes it to PlayerPrefs, so even the constructor's assignment
			// persists it.
			PlayerPrefs.SetString (PLAYERPREF_KEY_CURRENT_USER_ID, m_id);
		}
	}

	/// <summary>
	/// The user's email. If an email was provided by the user, it's that address,
	/// otherwise it's the placeholder address "Sin_email@placeholder.example"
	/// </summary>
	/// <value>The email.</value>
	public string email
	{
		get{ return this.m_email; }
		set{ this.m_email = value; }
	}
	
	public string password
	{
		get{ return m_password; }
		set{ m_password = value; }
	}
	
	public string sessionID
	{
		get{ return m_session_id; }
		set{ m_session_id = value; }
	}
	
	public int CurrentChildID
	{
		get
		{
			return m_currentChild;
		}
		set
		{
			m_currentChild = value;
		
			// Falls back to the first child when the requested id is not among the children, so
			// the stored id always names a real child whenever any exist. With no children, the
			// requested value is kept as given.
			if (!containsChildById(m_currentChild) && m_childs.Count > 0)
				m_currentChild = m_childs[0].id;
		
			// Persisted right away so loadCurrentChild can restore the selection on the next
			// start.
			PlayerPrefs.SetInt (PLAYERPREF_KEY_CURRENT_CHILD_ID, m_currentChild);
		}
	}

	// This property is populated from the server.
	public string signup_provider
	{
		get{ return m_signup_provider; }
		set{ m_signup_provider = value; }
	}

	public string country
	{
		get{ return m_country; }
		set{ m_country = value; }
	}

	public System.DateTime subscription_expiration_date
	{
		get{ return m_subscription_expiration_date; }
		set{ m_subscription_expiration_date = value; }
	}
	
	public System.DateTime subscription_date
	{
		get{ return m_subscription_date; }
		set{ m_subscription_date = value; }
	}
	
	public string cohort
	{
		get{ return m_cohort; }
		set{ m_cohort = value; }
	}
	
	/// <summary>
	/// Get the user ad_group. Possible values will look like "password-recovery-test#A".
	/// Or null if not present. 
	/// </summary>
	public string adGroup
	{
		get{return ad_group;}
		set{ad_group = value;}
	}
	
	/// <summary>
	/// Get the user ad_group_code. Possible values are "A", "B" o "C". This code is formed by the second
	/// half of ad_group string.
	/// Or null if not present. 
	/// </summary>
	public string adGroupCode
	{
		get{return ad_group_code;}
		set{ad_group_code = value;}
	}
	
	/// <summary>
	/// Is this user anonym? True or false
	/// </summary>
	public bool anonym
	{
		get{ return this.m_anonym; }
		set{ this.m_anonym = value; }
	}
	
	/// <summary>
	/// Get the user anonymousID.
	/// It will have a random value for every install and it is stored in the device
	/// </summary>
	public string anonymousID
	{
		get{ return this.m_anonymousID; }
		set{ this.m_anonymousID = value; }
	}
	
	public System.DateTime createDate
	{
		get{ return this.m_createDate; }
		set{ this.m_createDate = value; }
	}
	
	public string createDateString
	{
		get{ return this.m_createDateString; }
		set{ this.m_createDateString = value; }
	}
	
	public string currency
	{
		get{ return this.m_currency; }
		set{ this.m_currency = value; }
	}
	
	public System.DateTime AppStartTime
	{
		get{ return this.m_timeStartApp; }
		set{ this.m_timeStartApp = value; }
	}
	
	public bool TutorialPassed
	{
		get{ return this.m_tutorialPassed; }
		set{ this.m_tutorialPassed = value; }
	}
	
	public int SigninCount
	{
		get{ return this.m_signinCount; }
		set{ this.m_signinCount = value; }
	}

	/// <summary>
	/// Gets and sets the app state
	/// The Application type lets the program know if the premium content are accesible for the user
	/// </summary>
	/// <value>The type of the app state.</value>
	public AppStateType AppState
	{
		get{ return this.m_appState; }
		set{ this.m_appState = value; }
	}
	
	/// <summary>
	/// Gets and sets the Timestamp reference for control the time window to download premium files
	/// when the user is trialing. Default is 0 that means there is no trial active. 
	/// If is different from 0 it indicates that the trial time window is active
	/// </summary>
	/// <value>The timestamp referece.</value>
	public int ChangeAppStateTS
	{
		get{ return this.m_changeAppStateTs; }
		set{ this.m_changeAppStateTs = value; }
	}
	
	public string MaxLessonUnlocked
	{
		get{ return m_maxLessonUnlocked; }
	}
	
	public List<string> LessonsUnlocked
	{
		get{ return m_lessonsUnlocked; }
	}
	
	public bool FromGalrotro
	{
		get{ return m_fromGalrotro; }
		set{ m_fromGalrotro = value; }
	}	
	
	public bool TrialEnjoyed
	{
		get{ return m_trial_enjoyed; }
		set{ m_trial_enjoyed = value; }
	}	

	public string ReferralUserId
	{
		get{ return m_referralUserId; }
		set{ m_referralUserId = value; }
	}
	
	public string PromotionCampaign
	{
		get{ return m_promotionCampaign; }
		set{ m_promotionCampaign = value; }
	}

	public string CustomerStatus
	{
		get{ return m_customer_status; }
		set{ m_customer_status = value; }
	}

	public List<RewardDef> Rewards
	{
		get{ return m_rewards; }
		set{ m_rewards = value; }
	}
	#endregion

	/// <summary>
	/// Runs before any field assignment in both constructors, so the lists and AttributionVars are
	/// never null after construction. It also gives every new User a fresh anonymousID and a
	/// cohort.
	/// </summary>
	void Init()
	{
		m_childs = new List<Child>();
		m_lessonsUnlocked = new List<string>();

		// The static test switch overrides the random cohort; it is set through EnableCohortTest
		// and SetCohortTestName.
		if (cohortTestEnable)
		{
			cohort = cohortTestName;
			DebugSystem.Log("Testing Cohort: " + cohortTestName);
		}
		else
		{
			m_cohort = generateRandomCohort();
		}

		m_currency = string.Empty;
		m_anonymousID = System.Guid.NewGuid().ToString();

		AttributionVars = new Dictionary<string, string>();
	}

	public void SetAttributionValue(string key, string value)
	{
		if (AttributionVars.ContainsKey(key))
			AttributionVars[key] = value;
		else
			AttributionVars.Add(key, value);
	}

	public void SaveAttributionData()
	{
		// Each attribution key is written as its own top-level PlayerPrefs key, so a key here can
		// overwrite any other PlayerPrefs entry with the same name.
		foreach (KeyValuePair<string, string> keyValue in AttributionVars) {
			PlayerPrefs.SetString(keyValue.Key, keyValue.Value);
		}
		PlayerPrefs.Save();
	}

	public void GenerateNewSessionID()
	{
		m_session_id = System.Guid.NewGuid().ToString();
	}
	
	public User()
	{
		Init();
	}
	
	public User(string a_id,
		                bool a_subscribed,
		                System.DateTime a_subscription_expiration_date,
		                System.DateTime a_subscription_date,
		                System.DateTime a_createDate,
		                System.DateTime a_startTimeApp,
		                string a_email,
		                string a_createDateString,
		                string a_signup_provider,
		                string a_country,
		                string a_cohort,
		                bool a_sticky,
		                string a_experimentID,
	                 	bool tutorialPassed,
		                int a_signinCount,
						AppStateType a_appState,
		                int a_changeAppStateTs,
		                string a_adGroup,
		                bool a_trial_enjoyed,
		                bool a_fromGalrotro)
	{
		
		Init();
		
		id = a_id;
		Subscribed = a_subscribed;
		subscription_expiration_date = a_subscription_expiration_date;
		subscription_date = a_subscription_date;
		createDate = a_createDate;
		AppStartTime = a_startTimeApp;
		email = a_email;
		createDateString = a_createDateString;
		signup_provider = a_signup_provider;
		country = a_country;
		cohort = a_cohort;
		Sticky = a_sticky;
		ExperimentID = a_experimentID;
		anonym = false;
		m_tutorialPassed = tutorialPassed;
		m_signinCount = a_signinCount;
		m_appState = a_appState;
		m_changeAppStateTs = a_changeAppStateTs;
		adGroup = a_adGroup;
		FromGalrotro = a_fromGalrotro;
		TrialEnjoyed = a_trial_enjoyed;
		
		// Only the part after the first '#' becomes the code, e.g. "password-recovery-test#A"
		// gives "A". Without a '#', adGroupCode stays empty.
		if (!string.IsNullOrEmpty(adGroup))
		{
			string[] splitted = a_adGroup.Split('#');
			if (splitted.Length > 1)
				adGroupCode = splitted[1];
		}

		if(!string.IsNullOrEmpty(a_experimentID)){
			ExperimentName = RalrezoManager.GetInstance ().experimentController.getExperimentName(a_experimentID);
		}
		// A non-sticky experiment from the server is discarded and recalculated locally, which
		// replaces ExperimentID, ExperimentName and Sticky.
		if (!Sticky)
		{
			calculateExperimentID();
		}
	}
	

	/// <summary>
	/// Derives a cohort letter A–Z from the device idfa, so the same idfa always yields the same
	/// cohort. Each '-' separated part is parsed as hex and summed.
	/// </summary>
	public static string generateRandomCohort()
	{
		if (AutomatizerConfigManager.data.cohortTestEnable)
			return AutomatizerConfigManager.data.cohortTestName;

		string cohortName = "A"; // By default

		string idfa_value = ContextAPI.idfa;
		string[] splitted = idfa_value.Split('-');
		
		long sum = 0L;
		for (int i = 0; i < splitted.Length; ++i)
		{
			long num = 0L;
            
			// Whole parts that fit in a long are added directly; longer or non-hex parts fall
			// through to 4-character chunks.
			if ( long.TryParse(splitted[i], System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out num) )
			{
				sum += num;
			}
			else
			{
				int groupLength = 4; // length of groups of numbers
				int j = 0;
                while (j < splitted[i].Length)
				{
					// The last chunk may be shorter than 4, e.g. a 10-char part gives chunks of 4,
					// 4 and 2.
					int blockLength = j + groupLength > splitted[i].Length ? splitted[i].Length - j : groupLength; // characters that I will read
					string cachednum = splitted[i].Substring(j, blockLength);
					
					// try if is an integer we sum
					if ( long.TryParse(cachednum, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out num) )
					{
						sum += num;
					}
					else
					{
						// else take the first character of the string
						sum += long.Parse(cachednum[0].ToString(), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
					}
					
					j += groupLength;
				}
			}
		}

		long rs = sum;
		// Seeding Unity's global Random makes the pick repeatable; it is reseeded after the pick so
		// every other caller does not get the same sequence each session. The cast truncates a sum larger than int.
		UnityEngine.Random.seed = (int)rs;
		int possibleValue = 26;
		int maxValue = Mathf.Min(possibleValue, "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Length);
		cohortName = ("ABCDEFGHIJKLMNOPQRSTUVWXYZ").ToCharArray()[UnityEngine.Random.Range(0, maxValue)].ToString();
		UnityEngine.Random.InitState(System.Environment.TickCount);

		return cohortName;
	}
	
	public void addChild(Child c)
	{
		m_childs.Add(c);
	}
	
	public Child getChild(int index)
	{
		return m_childs[index];
	}
	
	public Child getChildById(int id)
	{
		return m_childs.Find(
			delegate(Child obj)
			{
				return obj.id == id; 
			}
		);
	}
	
	public int getChildIndex(int id)
	{
		return m_childs.FindIndex(
			delegate(Child obj)
			{
				return obj.id == id;
			}
		);
	}

	/// <summary>
	/// An unknown current id gives index -1, which is clamped to 0, so this returns the first child
	/// instead of failing. It returns null only when there are no children.
	/// </summary>
	public Child getCurrentChild(){
		int idx = getChildIndex(m_currentChild);
		idx = Mathf.Max (0, idx);
		return m_childs.Count > 0 ? m_childs [idx] : null;
	}
	
	public bool containsChild(int index)
	{
		// True only for a valid list index; it says nothing about child ids.
		return (index < m_childs.Count) && !(index < 0);
	}
	
	public bool containsChildById(int id)
	{
		return m_childs.Exists(delegate(Child obj) {return obj.id == id;});
	}
	
	//it will load the current-child if it is set in playerprefs. if not set, it will get the first child as the current child
	public void loadCurrentChild()
	{
		if (PlayerPrefs.HasKey(PLAYERPREF_KEY_CURRENT_CHILD_ID))
		{
			int currid = PlayerPrefs.GetInt(PLAYERPREF_KEY_CURRENT_CHILD_ID);
			
			bool containsChild = containsChildById(currid);
			
			if (containsChild)
			{
				CurrentChildID = currid;
			}
			else // Stored child not found
			{
				// Zero is used as the "no child" id when the list is empty.
				if (m_childs.Count == 0) CurrentChildID = 0;
				else CurrentChildID = m_childs[0].id;
			}
		}
		else // There is not CurrentChildID in PlayerPrefs
		{
			if (m_childs.Count == 0) CurrentChildID = 0;
			else CurrentChildID = m_childs[0].id;
		}
	}
	
	public bool hasChildren()
	{
		return m_childs.Count != 0;
	}
	
	#region Properties
	
	public bool Subscribed
	{
		get
		{
			return m_subscribed;
		}
		set
		{
			m_subscribed = value;
		}
	}
	
	public bool Sticky
	{
		set
		{
			m_sticky = value;
		}
		get
		{
			return m_sticky;
		}
	}
	
	public string ExperimentID
	{
		set
		{
			m_experimentID = value;
		}
		get
		{
			return m_experimentID;
		}
	}
	
	public string ExperimentName
	{
		set
		{
			m_experimentName = value;
		}
		get
		{
			return m_experimentName;
		}
	}
	
	private bool m_sticky;
	#endregion
	
	/// <summary>
	/// Resets to the "baseline" defaults first, so a null result from the experiment controller
	/// leaves the user on baseline, non-sticky.
	/// </summary>
	public void calculateExperimentID()
	{
		m_experimentID = "baseline";
		m_experimentName = string.Empty;
		m_sticky = false;
		
		JSON overwriteExpData = RalrezoManager.GetInstance().experimentController.calculateExperimentID();
		
		if(overwriteExpData != null)
		{
			m_experimentID = overwriteExpData.ToString("eid");
			m_experimentName = RalrezoManager.GetInstance().experimentController.getExperimentName(m_experimentID);
			m_sticky = overwriteExpData.ToBoolean("sticky");			
		}
	}
	
	/// <summary>
	/// Gets the trial time available.
	/// </summary>
	/// <returns>
	/// The trial time available in seconds. When less that 0 indicates the trial is finished
	/// </returns>
	public double GetTrialTimeAvailable()
	{
		int trialHours;
		int.TryParse(ConfigJSONReader.GetString("trial.hours"), out trialHours);
		double timeTrialEnd = double.Parse(createDate.AddHours(trialHours).TimeToUnixTimestamp(ExtendedMethods.TimeMeasure.Second,false));
		return timeTrialEnd - double.Parse(AppStartTime.TimeToUnixTimestamp(ExtendedMethods.TimeMeasure.Second, true));
	}

	public bool HasExpiredTrial()
	{
		double timeLeft = GetTrialTimeAvailable();
		// Zero remaining time already counts as expired.
		return (timeLeft <= 0);
	}
	
	public static void EnableCohortTest(bool enable)
	{
		cohortTestEnable = enable;
	}
	
	public static void SetCohortTestName(string name)
	{
		cohortTestName = name;
	}
	
	public static User ParseUserJSON(JSON js)
	{
		string a_id = js.ToString("id");
		//the value of "customer" field is being taked from the api parameter and
		//is not the orginal one indicated in the user model
		//Customer true mean that the current user is a premium user
		bool a_subscribed = js.ToBoolean("customer");
		System.DateTime a_subscription_expiration_date = js.ToInt("subscription_expiration_date_ms").TimeStampToDate();
		System.DateTime a_subscription_date = js.ToInt("subscription_original_date_ms").TimeStampToDate();
		
		System.DateTime a_createDate = js.ToInt("created_at_ms").TimeStampToDate();
		System.DateTime a_startTimeApp = js.ToInt("timestamp").TimeStampToDate();
		
		string a_email = js.ToString("email");
		string a_createDateString = js.ToString("created_at");
        string a_signup_provider = js.ToString("signup_provider");
		string a_country = js.ToString("country");
		
		if (string.IsNullOrEmpty(js.ToString("signup_provider")))
		{
			a_signup_provider = js.ToString("provider");
			if (string.IsNullOrEmpty(a_signup_provider)) a_signup_provider = "email";
		}
		
		string a_cohort = js.ToString("cohort");
		// A missing cohort is generated locally, and in that case the test override is applied
		// inside generateRandomCohort through the automatizer config. An existing cohort is
		// replaced only by the static test setting.
		if (string.IsNullOrEmpty(a_cohort))
		{
			a_cohort = generateRandomCohort();
		}
		else if (cohortTestEnable)
		{
			a_cohort = cohortTestName;
			DebugSystem.Log("Testing Cohort: " + cohortTestName);
		}
		
		// Sticky means the server already assigned a non-empty experiment id, which the
		// constructor then keeps instead of recalculating.
		bool a_sticky = (js.fields.ContainsKey("eid") && !string.IsNullOrEmpty(js.ToString("eid")));
		string a_experimentID = string.Empty;
		
		if (a_sticky) 
		{
			a_experimentID = js.ToString("eid");
		}

		
		bool a_tutorialPassed = js.ToBoolean("tutorial_passed");
		int a_signinCount = js.ToInt("sign_in_count");
		AppStateType a_appState = (AppStateType)js.ToInt("app_state");
		// An app_state of -1 is resolved from the customer flag: PREMIUM when subscribed,
		// otherwise BASIC.
		if(a_appState == AppStateType.UNKNOWN){
			a_appState = AppStateType.BASIC;
			if (a_subscribed){
				a_appState = AppStateType.PREMIUM;
			}
		}

		int a_changeAppStateTs = js.ToInt("change_app_state_date");

		string a_adGroup = js.ToString ("adgroup");

		bool a_fromGalrotro = js.ToString("subscription_platform") == "galrotro";

		bool a_trial_enjoyed = js.ToBoolean("trial_enjoyed");

		User user = new User(a_id, a_subscribed, a_subscription_expiration_date, a_subscription_date, 
					a_createDate, a_startTimeApp, a_email, a_createDateString, a_signup_provider, a_country, a_cohort, a_sticky, 
								a_experimentID, a_tutorialPassed, a_signinCount, a_appState, a_changeAppStateTs, a_adGroup , a_trial_enjoyed,a_fromGalrotro);

		user.m_referralUserId = js.ToString("referral_user_id");
		user.m_promotionCampaign = js.ToString("promotion_campaign");

		// Rewards are always a list, empty when the JSON has none.
		user.m_rewards = new List<RewardDef>();
		JSON[] jsonRewards = js.ToArray<JSON>("rewards");
		for(int i = 0 ; i < jsonRewards.Length ; i++)
		{
			RewardDef newReward = new RewardDef(jsonRewards[i]);
			user.m_rewards.Add(newReward);
		}

		user.m_customer_status = js.ToString("subscription_status");

		return user;
	}
	
	/// <summary>
	/// Saves json in player prefs.
	/// </summary>
	public static void SaveToPlayerPrefs(JSON js)
	{
		// Stores the raw server JSON encrypted; LoadFromPlayerPrefs returns it for re-parsing with
		// ParseUserJSON.
		SecurePlayerPrefs.SetString(PLAYERPREF_KEY, js.serialized);
	}
	
	public static string LoadFromPlayerPrefs()
	{
		return SecurePlayerPrefs.GetString(PLAYERPREF_KEY);
	}
	
	public static bool IsUserInPlayerprefs()
	{
		return SecurePlayerPrefs.HasKey(PLAYERPREF_KEY);
	}

}
