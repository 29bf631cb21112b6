/*
 * Child-name sub-screen: Send copies the input field's text into the manager user's childName,
 * logs it and moves on, while an empty field instead shows a localized error in errorText and
 * stays on this screen.
 */
using UnityEngine;
using Belsadex.Bravetor.Core.UI;
using static Belsadex.Bravetor.Analytics.Events;
using Belsadex.Bravetor.OnBoarding;

public class OnBoardingName : OnBoardingSubScreen
{
    public InputField nameInput;
    public UnityEngine.UI.Text errorText;

    public override void Enter()
    {
        this.onBoarding = UIMgr.GetInstance().GetController<OnBoardingManager>();
    }

    public override void NextScreen()
    {
        this.onBoarding.NextSubScreen(TransitionEffect.Fade);
    }

    public override void PreviousScreen()
    {
        this.onBoarding.PreviousSubScreen();
    }

    public void Send()
    {
        // Only null or empty text is rejected, so a name of spaces passes.
        if (string.IsNullOrEmpty(nameInput.text))
        {
            this.onBoarding.ShowErrorInfo(Localization.GetText("onBoarding.nameInputErrorEmpty"), errorText, 2f);
            return;
        }
        else
        {
            this.onBoarding.user.childName = nameInput.text;
        }

        OnBoardingSignup.SendSignupName(onBoarding.user.childName.ToString());
        NextScreen();
    }
}
