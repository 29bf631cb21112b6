/*
 * Runs a rate-us popup in an additive scene. TryCreate shows it on a cycle counted in PlayerPrefs,
 * unless a stored rated flag is set. Create loads the scene, and the scene's Start registers the
 * instance with UIMgr and a back handler. Four or five stars lead to a page offering the store,
 * and lower ratings lead to a thanks page. Both pages end in Finish, which sets the rated flag,
 * notifies the server and refreshes the user behind a wait screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Belsadex.Bravetor.Analytics;

public class RateUsRewardController : MonoBehaviour
{
    public delegate void OnCreateDelegate();
    public static event OnCreateDelegate OnCreate;

    /// <summary>
    /// Raised by both GoBack and Finish after the scene is unloaded and the popup is closed.
    /// </summary>
    public delegate void OnDestroyDelegate();
    public static event OnDestroyDelegate OnDestroy;

    private const string SCENE_NAME = "RateUsReward";

    private const string PLAYERPREF_KEY_RATEUSREWARD_TIMES = "RATE_US_REWARD_TIMES";
    private const string PLAYERPREF_KEY_RATEUSREWARD_RATED = "RATE_US_REWARD_RATED";

    #region Serialize Items

    [Header("Objects")]
    public GameObject[] starsTop;

    public CanvasGroup firstPageCanvas;
    public CanvasGroup secondPageCanvas;
    public CanvasGroup thanksPageCanvas;

    public InputField reviewInput;
    #endregion

    #region Private Properties

    private string m_userFeedback;
    private int m_starsRating;

    #endregion

    /// <summary>
    /// This is the number of ShouldShow calls per showing. It is the modulus of the stored counter,
    /// so it must be at least 1, and GetData overwrites the default of 1.
    /// </summary>
    public static int timesToShow = 1;

    #region Public Methods

    /// <summary>
    /// Filled from config on the first GoToStore call and reused after that.
    /// </summary>
    string urlToOpen;

    private void Start()
    {
        Setup();

        Events.SendRateUsRewardEnter();
    }

    public static void GetData(JSON dataJSON)
    {
        timesToShow = dataJSON.ToInt("timesToShow");
    }

    /// <summary>
    /// ShouldShow runs before the rated check, so the counter advances on every call even after the
    /// user has rated. A rated user always gets false, and no scene is loaded.
    /// </summary>
    public static bool TryCreate()
    {
        bool show = ShouldShow();

        if (PlayerPrefs.GetInt(PLAYERPREF_KEY_RATEUSREWARD_RATED) == 1)
        {
            return false;
        }

        if (show)
        {
            Create();
        }

        return show;
    }

    public static void Create()
    {
        SceneManager.LoadScene(SCENE_NAME, LoadSceneMode.Additive);
        UIMgr.GetInstance().CurrentPopup = UIPopupName.RateUsReward;
    }

    /// <summary>
    /// Shows on the last call of each cycle of timesToShow calls. With timesToShow 3 and a stored
    /// 0, the check 0 &gt;= 2 is false and 1 is stored. The next call is false and stores 2. The
    /// third call gives 2 &gt;= 2, which is true, and stores 0. With timesToShow 1, every call
    /// shows and the counter stays 0.
    /// </summary>
    public static bool ShouldShow()
    {
        int shown = PlayerPrefs.GetInt(PLAYERPREF_KEY_RATEUSREWARD_TIMES, 0);
        bool show = shown >= (timesToShow - 1);

        shown = (shown + 1) % timesToShow;
        PlayerPrefs.SetInt(PLAYERPREF_KEY_RATEUSREWARD_TIMES, shown);


        return show;
    }

    public void ON_CLICK_SCREEN_1_SEND()
    {
        GoToNextPage();
    }

    public void ON_CLICK_SCREEN_1_BACK()
    {
        GoBack();
    }

    public void ON_CLICK_SCREEN_1_STAR(int index)
    {
        SetStar(index);
    }

    public void ON_CLICK_SCREEN_2_OK()
    {
        Events.SendReviewRewardThanksResult(true);
        GoToStore();
        Finish();
    }

    public void ON_CLICK_SCREEN_2_NO()
    {
        Events.SendReviewRewardThanksResult(false);
        Finish();
    }

    public void ON_CLICK_THANKS_OK()
    {
        Finish();
    }

    #endregion

    #region Private Methods

    private void Setup()
    {
        UIMgr.GetInstance().AddController(this);

        SetCanvasGroup(firstPageCanvas, true);
        SetCanvasGroup(secondPageCanvas, false);
        AppController.AddBack(GoBack);

        if (OnCreate != null) OnCreate();
    }

    /// <summary>
    /// Closes without setting the rated flag, so a later TryCreate can show the popup again.
    /// </summary>
    private void GoBack()
    {
        SceneManager.UnloadScene(SCENE_NAME);

        UIMgr.GetInstance().RemoveController<RateUsRewardController>();
        AppController.RemoveBack(GoBack);
        UIMgr.GetInstance().ClosePopup();

        if (OnDestroy != null) OnDestroy();

        Events.SendRateUsRewardExit();
    }

    /// <summary>
    /// A rating of 4 or 5 shows the store page. Anything lower, including 0 when no star was
    /// tapped, shows the thanks page. The back handler is dropped so that only the page buttons can
    /// close the popup from here on.
    /// </summary>
    private void GoToNextPage()
    {
        SetCanvasGroup(firstPageCanvas, false);

        if (m_starsRating > 3)
        {
            SetCanvasGroup(secondPageCanvas, true);
            Events.SendRateUsRewardResult(m_starsRating, reviewInput.text);
            Events.SendReviewRewardThanksEnter();
        }
        else
        {
            Events.SendRateUsRewardResult(m_starsRating, reviewInput.text);
            SetCanvasGroup(thanksPageCanvas, true);
        }

        AppController.RemoveBack(GoBack);
    }

    /// <summary>
    /// Unlike GoBack, this does not remove the back handler, because GoToNextPage already removed
    /// it before either page that leads here was shown. Setting the rated flag stops TryCreate from
    /// showing the popup again.
    /// </summary>
    private void Finish()
    {
        SendRateUs();

        PlayerPrefs.SetInt(PLAYERPREF_KEY_RATEUSREWARD_RATED, 1);

        SceneManager.UnloadScene(SCENE_NAME);

        UIMgr.GetInstance().RemoveController<RateUsRewardController>();
        UIMgr.GetInstance().ClosePopup();

        if (OnDestroy != null) OnDestroy();

        Events.SendRateUsRewardExit();
    }

    private void GoToStore()
    {
        if (urlToOpen == null) urlToOpen = ConfigJSONReader.getFeature("rateUsReward").ToString("androidURL");
        Application.OpenURL(urlToOpen);
    }

    /// <summary>
    /// The index is zero-based. Index 2 gives a rating of 3, turns on stars 0 to 2 and turns off
    /// the rest.
    /// </summary>
    private void SetStar(int index)
    {
        m_starsRating = index + 1;

        for (int i = 0; i < starsTop.Length; i++)
        {
            if (i <= index) starsTop[i].SetActive(true);
            else starsTop[i].SetActive(false);
        }
    }

    /// <summary>
    /// The wait screen stays up through two requests: RateRewards, whose result is ignored, and
    /// then RefreshUser, whose callback hides it.
    /// </summary>
    private void SendRateUs()
    {
        WaitScreen.Show();

        string campaign = ReferralMgr.GetInstance().GetCampaignId();
        RalrezoAPI.getInstance().RateRewards(campaign, (success, txt, errors) =>
        {
            RefreshUser();
        });
    }

    private void RefreshUser()
    {
        RalrezoAPI.getInstance().GetCurrentUser((success, txt, errors) =>
        {
            WaitScreen.Hide();

            if (!success)
            {
                DebugSystem.LogError("MultiProfile Error", "Can't refresh user info");
            }
        });
    }

    private void SetCanvasGroup(CanvasGroup canvasGroup, bool enabled)
    {
        if (enabled)
        {
            canvasGroup.alpha = 1.0f;
            canvasGroup.blocksRaycasts = true;
            canvasGroup.interactable = true;
        }
        else
        {
            canvasGroup.alpha = 0.0f;
            canvasGroup.blocksRaycasts = false;
            canvasGroup.interactable = false;
        }
    }

    #endregion
}
