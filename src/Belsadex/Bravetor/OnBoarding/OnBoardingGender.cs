/*
 * Gender-choice sub-screen: SelectGender maps a button's label to the manager user's gender, logs
 * the resulting value and advances straight to the next sub-screen with a fade. Enter must run
 * before it, since it fetches the manager.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;

namespace Belsadex.Bravetor.OnBoarding
{
    public class OnBoardingGender : OnBoardingSubScreen
    {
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

        #region INPUTS

        public void SelectGender(string genderName)
        {
            // Matching is case-insensitive and accepts "male" or "boy" and "female" or "girl". Any
            // other label leaves the stored gender unchanged, but the method still logs it and
            // advances.
            genderName = genderName.ToLower();

            if (genderName == "male" || genderName == "boy")
            {
                onBoarding.user.gender = Child.GenderApi.male;
            }
            else if (genderName == "female" || genderName == "girl")
            {
                onBoarding.user.gender = Child.GenderApi.female;
            }

            OnBoardingSignup.SendSignupGender(onBoarding.user.gender.ToString());
            
            NextScreen();
        }

        #endregion
    }
}
