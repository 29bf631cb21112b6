/*
 * Age-selection step of onboarding. A tap on an age option starts a coroutine that does four
 * things: it moves the shared selector highlight onto that option, stores the age on the manager's
 * user, logs the age, and advances to the next sub-screen with a fade a tenth of a second later.
 * Enter must run first, because it fetches the manager that every other method uses.
 */
using UnityEngine;
using System.Collections;
using static Belsadex.Bravetor.Analytics.Events;

namespace Belsadex.Bravetor.OnBoarding
{
    public class OnBoardingAge : OnBoardingSubScreen
    {
        [Header("Components")]
        public RectTransform selector;

        public RectTransform age2;
        public RectTransform age3;
        public RectTransform age4;
        public RectTransform age5;
        public RectTransform age6;
        public RectTransform age7;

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

        public void SelectAge(int age)
        {
            StartCoroutine(SelectAgeCoroutine(age));
        }

        IEnumerator SelectAgeCoroutine(int age)
        {
            selector.gameObject.SetActive(true);

            RectTransform selectedAge;

            // Ages 2 to 6 each pick their own slot, and any other value lands on age7. The raw
            // value is still stored below, so SelectAge(9) highlights age7 and records 9.
            switch (age)
            {
                case 2: selectedAge = age2; break;
                case 3: selectedAge = age3; break;
                case 4: selectedAge = age4; break;
                case 5: selectedAge = age5; break;
                case 6: selectedAge = age6; break;
                default: selectedAge = age7; break;
            }

            onBoarding.user.age = age;

            // Reparenting without keeping world position, then zeroing the anchored position,
            // places the selector at the chosen slot's anchor.
            this.selector.SetParent(selectedAge, false);
            this.selector.anchoredPosition = new Vector2(0f, 0f);

            OnBoardingSignup.SendSignupAge(onBoarding.user.age.ToString());

            // The short pause lets the highlight show before the screen changes.
            yield return new WaitForSeconds(.1f);
            NextScreen();
        }

        #endregion
    }
}
