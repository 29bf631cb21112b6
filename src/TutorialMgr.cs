/*
 * Decides whether the kids-mode tutorial video is shown and runs it. Start reads whether the
 * tutorial was ever finished and looks up the tutorial activity from the tutorial feature config.
 * StartTutorial queues and plays that activity full screen. FinishTutorial persists the shown
 * flag, sends the exit event and returns the kids-mode screen to autoplay.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;
using Belsadex.Bravetor.Analytics;

public class TutorialMgr : ILogicMgr {

    private const string KIDS_MODE_TUTORIAL_SHOWN = "kids_mode_tutorial_shown";

    private bool m_bTutorialShown;
    private bool m_bTutorialRunning;

    private ActivityInterface m_tutorialActivity;

    public TutorialMgr() {
    }

    public static TutorialMgr GetInstance() {
        return AppMgr.GetInstance().GetTutorialMgr();
    }

    public override void Start() {
        base.Start();

        // Only the key's presence matters: FinishTutorial writes 1, but any stored value counts as
        // shown.
        m_bTutorialShown = PlayerPrefs.HasKey(KIDS_MODE_TUTORIAL_SHOWN);
        CalculateTutorialActivity();
    }

    public bool HasToShowTutorial() {
        // When no activity is configured there is nothing to show, even on a first run.
        return !m_bTutorialShown && m_tutorialActivity != null;
    }

    public bool IsTutorialRunning() {
        return m_bTutorialRunning;
    }

    public void StartTutorial() {
        if (m_tutorialActivity != null) {
            m_bTutorialRunning = true;
            ActivityPlaylistMgr.GetInstance().AddActivities(m_tutorialActivity);
            ActivityPlaylistMgr.GetInstance().StartPlaylist();
            UIMgr.GetInstance().GetController<KidsModeController>().kidsVideo.EnterFullScreen(0f);
            UIMgr.GetInstance().GetController<KidsModeController>().kidsVideo.Show();
            Tutorial.SendTutorialEnter();
        }
        else {
            // Without an activity, the tutorial is marked shown for this session only; nothing is
            // written to PlayerPrefs, so Start checks again on the next launch.
            m_bTutorialShown = true;
        }
    }

    public void FinishTutorial(float duration) {
        PlayerPrefs.SetInt(KIDS_MODE_TUTORIAL_SHOWN, 1);
        m_bTutorialShown = true;
        m_bTutorialRunning = false;
        // This needs the activity found in Start. The duration is sent with two decimals, so 3.456
        // goes out as "3.46".
        Tutorial.SendTutorialExit(m_tutorialActivity.ID, duration.ToString("0.00"), true);
        KidsModeController kidsModeController = UIMgr.GetInstance().GetController<KidsModeController>();
        kidsModeController.kidsVideo.ExitFullScreen(0.25f);
        kidsModeController.kidsVideo.Stop();
        kidsModeController.scroll.GoTo(0,false);
        kidsModeController.PlayAutoplay();
    }

    private void CalculateTutorialActivity() {
        // An empty activity id disables the tutorial by leaving the activity null.
        string activityId = ConfigJSONReader.getFeature("tutorial").ToString("activity");

        if (!string.IsNullOrEmpty(activityId)) {
            m_tutorialActivity = AppController.GetInstance().GetActivity(activityId);
        }
        else {
            m_tutorialActivity = null;
        }
    }
}
