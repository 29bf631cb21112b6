/*
 * Forwards button clicks on the For Parents screen to its controller. Each OnClick handler opens
 * one ForParentsController sub screen, exit calls the static Close, and the Galrotro button calls
 * CancelGalrotro.
 */
using UnityEngine;

public class ForParentsActions : MonoBehaviour {
    /// <summary>
    /// Hidden from the inspector, so it must be assigned from code before any click, since every
    /// handler except OnClickExit dereferences it.
    /// </summary>
    [HideInInspector] public ForParentsController controller;

    public void OnClickStudentProfile()
    {
        controller.OpenSubScreen(ForParentsController.SubScreen.StudentProfile);
    }

    public void OnClickProgressReports()
    {
        controller.OpenSubScreen(ForParentsController.SubScreen.ProgressReports);
    }

    public void OnClickOfflineMode()
    {
        controller.OpenSubScreen(ForParentsController.SubScreen.OfflineMode);
    }

    public void OnClickLearningGears()
    {
        controller.OpenSubScreen(ForParentsController.SubScreen.LearningGears);
    }

    public void OnClickStudyPlan()
    {
        controller.OpenSubScreen(ForParentsController.SubScreen.StudyPlan);
    }
    
    public void OnClickOurMethod()
    {
        controller.OpenSubScreen(ForParentsController.SubScreen.OurMethod);
    }

    public void OnClickHelpSupport()
    {
        controller.OpenSubScreen(ForParentsController.SubScreen.HelpSupport);
    }

    public void OnClickRateUs()
    {
        controller.OpenSubScreen(ForParentsController.SubScreen.RateUs);
    }

    public void OnClickPremium()
    {
        controller.OpenSubScreen(ForParentsController.SubScreen.Premium);
    }

    public void OnClickInviteFriend()
    {
        controller.OpenSubScreen(ForParentsController.SubScreen.InviteFriend);
    }

    public void OnClickBravetorLive()
    {
        controller.OpenSubScreen(ForParentsController.SubScreen.BravetorLive);
    }

    public void OnClickPrintables()
    {
        controller.OpenSubScreen(ForParentsController.SubScreen.Printables);
    }

    /// <summary>
    /// Exit goes through the static Close and does not need controller.
    /// </summary>
    public void OnClickExit()
    {
        ForParentsController.Close();
    }

    /// <summary>
    /// Unlike the other handlers, this one calls CancelGalrotro instead of OpenSubScreen.
    /// </summary>
    public void OnClickGalrotroManagement()
    {
        controller.CancelGalrotro();
    }
}
