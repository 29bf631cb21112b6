/*
 * Skill-level sub-screen. A level button starts a coroutine that moves the selector highlight onto
 * the matching option and stores a numeric level on the manager's user. It then logs both the
 * number and the label, and after a tenth of a second moves on with a fade.
 */
using UnityEngine;
using System.Collections;
using static Belsadex.Bravetor.Analytics.Events;
using System.Collections.Generic;

namespace Belsadex.Bravetor.OnBoarding
{
    public class OnBoardingLevel : OnBoardingSubScreen
    {
        [Header("Components")]
        public RectTransform selector;

        public RectTransform begginer;
        public RectTransform medium;
        public RectTransform advanced;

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

        public void SelectLevel(string levelName)
        {
            StartCoroutine(SelectLevelCoroutine(levelName));
        }

        IEnumerator SelectLevelCoroutine(string levelName)
        {
            selector.gameObject.SetActive(true);

            // Labels are lower-cased first, and beginner, medium and advanced store 2, 4 and 6, so
            // "Medium" gives level 4. Any other label matches no case: the selector is shown but
            // not moved, and the level keeps its previous value, which is then logged.
            switch (levelName.ToLower())
            {
                case "beginner":
                    selector.SetParent(begginer, false);
                    selector.anchoredPosition = new Vector2(0f, 72.9f);
                    onBoarding.user.level = 2;
                    break;
                case "medium":
                    selector.SetParent(medium, false);
                    selector.anchoredPosition = new Vector2(0f, 72.9f);
                    onBoarding.user.level = 4;
                    break;
                case "advanced":
                    selector.SetParent(advanced, false);
                    selector.anchoredPosition = new Vector2(0f, 72.9f);
                    onBoarding.user.level = 6;
                    break;
            }

            // The label sent here is the one passed in, before lower-casing, next to the stored
            // number.
            OnBoardingSignup.SendSignupLevel(onBoarding.user.level.ToString(), levelName);
            yield return new WaitForSeconds(.1f);
            NextScreen();
        }

        #endregion
    }
}
