/*
 * Base for onboarding screens: each subclass supplies Enter, NextScreen and PreviousScreen, and
 * onBoarding holds the manager reference.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static Belsadex.Bravetor.Analytics.Events;

namespace Belsadex.Bravetor.OnBoarding
{
	public abstract class OnBoardingSubScreen : MonoBehaviour
	{
		[ReadOnly]
		public OnBoardingManager onBoarding;
		public abstract void Enter ();
		public abstract void NextScreen ();
		public abstract void PreviousScreen ();
	}
}
