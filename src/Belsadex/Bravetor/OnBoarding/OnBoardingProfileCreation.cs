/*
 * Profile-creation sub-screen that plays a timed waiting sequence. Enter fetches the manager and
 * starts a gears sound and the boy or girl animation. Update then turns the wheel transforms each
 * frame until WAIT_TIME has passed, logs that creation finished, and calls NextScreen, which stops
 * the sound and fades on. m_countTime gates the per-frame work, so nothing runs before Enter or
 * after the wait ends.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;
using GAF.Core;
using Belsadex.Bravetor.Core.Audio;

namespace Belsadex.Bravetor.OnBoarding
{
    public class OnBoardingProfileCreation : OnBoardingSubScreen
    {
        const float WAIT_TIME = 5.0f;

        [Header("Components")]
        public GAFBakedMovieClip boyAnimation;
        public GAFBakedMovieClip girlAnimation;

        public Transform[] wheels;

        private bool m_countTime;

        private float m_timeWaiting;

        public override void Enter()
        {
            this.onBoarding = UIMgr.GetInstance().GetController<OnBoardingManager>();

            CreateProfile();
        }

        public override void NextScreen()
        {
            AudioEngine.StopSound("Gears");

            this.onBoarding.NextSubScreen(TransitionEffect.Fade);
        }

        public override void PreviousScreen()
        {

        }

        void Update()
        {
            FakeWait();
        }

        void CreateProfile()
        {
            AudioEngine.Sound("OnBoarding/Gears", "Gears", string.Empty).SetFormat(AudioFormat.aif).Play(true);

            boyAnimation.gameObject.SetActive(false);
            girlAnimation.gameObject.SetActive(false);

            // Only male selects the boy clip; female or any other value shows the girl clip.
            if (this.onBoarding.user.gender == Child.GenderApi.male)
            {
                boyAnimation.gameObject.SetActive(true);
                boyAnimation.setDefaultSequence(true);
                boyAnimation.play();
            }
            else
            {
                girlAnimation.gameObject.SetActive(true);
                girlAnimation.setDefaultSequence(true);
                girlAnimation.play();
            }

            m_countTime = true;
        }

        void FakeWait()
        {
            if (!m_countTime)
            {
                return;
            }

            m_timeWaiting += Time.deltaTime;

            girlAnimation.reload();

            // wheels needs at least three entries: the first two turn one way and the third the
            // other, each at 50 degrees per second.
            wheels[0].eulerAngles += Vector3.forward * Time.deltaTime * 50;
            wheels[1].eulerAngles += Vector3.forward * Time.deltaTime * 50;
            wheels[2].eulerAngles += Vector3.back * Time.deltaTime * 50;

            // Time accumulates from Time.deltaTime, so the wait lasts about five seconds at any
            // frame rate, for example about 300 frames at 60 fps. Resetting the counter and the
            // flag lets a later Enter run the full wait again.
            if (m_timeWaiting >= WAIT_TIME)
            {
                m_countTime = false;
                m_timeWaiting = 0f;
                OnBoardingSignup.CreatingProgramPassed();
                NextScreen();
            }
        }
    }
}
