/*
 * Serializable data describing onboarding navigation. Each ScreenFlow names a Flow, links to the
 * flows before and after it, and lists its SubScreens. Each SubScreen carries a screen name, an
 * analytics event name, whether back is allowed and the transition to use.
 */
using System;
using System.Collections.Generic;

namespace Belsadex.Bravetor.OnBoarding
{
    [Serializable]
    public class ScreenFlow
    {
        public Flow flow;
        public ScreenFlow flowBefore;
        public ScreenFlow flowAfter;
        public List<SubScreen> subScreens = new List<SubScreen>();
    }

    [Serializable]
    public class SubScreen
    {
        public string screenNameEvent;
        public ScreenName name = ScreenName.None;
        public bool backEnabled = true;
        public TransitionEffect transition = TransitionEffect.Fade;

        public SubScreen(ScreenName name, bool backEnabled, string screenNameEvent = "", TransitionEffect transition = TransitionEffect.Fade)
        {
            this.name = name;
            this.backEnabled = backEnabled;
            this.screenNameEvent = screenNameEvent;
            this.transition = transition;
        }
    }
}
