/*
 * Builds the onboarding screen flows and trims or reorders their screens from remote
 * configuration. Setup first creates each flow with its default screens, appends it to flows and
 * records its position in m_flowsIndex. The baseline config, and the user's experiment config when
 * it is present, then pass through CheckFlow for the parent/educator, kid, educator and
 * post-onboarding flows. Because the experiment runs second, it works on the list the baseline
 * left, so it can drop or reorder screens but cannot restore one the baseline removed.
 * IsFlowActive lets callers skip flows whose screens were all removed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Belsadex.Bravetor.Analytics.Events;

namespace Belsadex.Bravetor.OnBoarding
{
	public class OnBoardingFlow : MonoBehaviour
	{
		[HideInInspector]
		public List <ScreenFlow> flows = new List <ScreenFlow>(); 
		/// <summary>
		/// Maps each Flow to its index in flows. The Create methods fill it, and CheckFlow reads
		/// it.
		/// </summary>
		Dictionary<Flow,int> m_flowsIndex = new Dictionary<Flow, int>();

		public void Setup ()
		{
			// Order matters: CheckFlow looks flows up in m_flowsIndex, which stays empty until
			// CreateFlows has run. A second Setup call would make Dictionary.Add throw on the
			// repeated Flow keys.
			CreateFlows();
			BaselineFlows();
			ExperimentFlows();
		}

		public void CreateFlows()
		{
			ScreenFlow referralFlow = CreateReferralFlow();
			ScreenFlow introFlow = CreateIntroFlow();
			ScreenFlow parentEducatorFlow = CreateParentEducatorFlow();
			ScreenFlow kidFlow = CreateKidFlow();
			ScreenFlow signupFlow = CreateSignupFlow();
			ScreenFlow postOnBoardingFlow = CreatePostOnBoardingFlow();
			ScreenFlow educatorFlow = CreateEducatorFlow();
			ScreenFlow loginFlow = CreateLoginFlow();
			ScreenFlow emailPasswordFlow = CreateEmailPasswordFlow();
			ScreenFlow forgotPasswordFlow = CreateForgotPasswordFlow();

			// Only three flows are linked here, forming the chain intro, parent/educator, kid,
			// signup, post-onboarding. The other flows get no flowBefore or flowAfter.
			parentEducatorFlow.flowBefore = introFlow;
			parentEducatorFlow.flowAfter = kidFlow;

			kidFlow.flowBefore = parentEducatorFlow;
			kidFlow.flowAfter = signupFlow;

			signupFlow.flowBefore = kidFlow;
			signupFlow.flowAfter = postOnBoardingFlow;
		}

		/// <summary>
		/// A flow counts as inactive only when it exists and all of its screens were removed by
		/// CheckFlow; a Flow with no entry in flows is reported as active.
		/// </summary>
		public bool IsFlowActive (Flow flowName)
		{
			for (int i = 0; i < flows.Count; i++)
			{
				if(flows[i].flow == flowName)
				{
					if(flows[i].subScreens.Count == 0)
					{
						return false;
					}
					return true;
				}
			}

			return true;
		}

		void BaselineFlows ()
		{
			JSON onBoardingFeature = ConfigJSONReader.getFeature("onBoarding");

            //check the flows from the baseline
			JSON flowsJSON = onBoardingFeature.ToJSON("Flows");
            JSON parentEducatorFlow = flowsJSON.ToJSON("ParentEducator");
            JSON kidFlow = flowsJSON.ToJSON("Kid");
            JSON educatorFlow = flowsJSON.ToJSON("Educator");
			JSON postFlow = flowsJSON.ToJSON("PostOnBoarding");

			CheckFlow(parentEducatorFlow, Flow.ParentEducator);
			CheckFlow(kidFlow, Flow.Kid);
			CheckFlow(educatorFlow, Flow.Educator);
			CheckFlow(postFlow, Flow.PostOnBoarding);
		}

		void ExperimentFlows ()
		{
			//check the flows from the experiment (the experiment has priority)
			JSON experimentJSON = RalrezoManager.GetInstance().experimentController.getUserExperiment();
			JSON experimentFlowsJSON = experimentJSON.ToJSON("Flows");
			
			// An experiment with no Flows entries leaves the baseline result untouched.
			if(experimentFlowsJSON.fields.Count > 0)
			{
	            JSON parentEducatorFlow = experimentFlowsJSON.ToJSON("ParentEducator");
	            JSON kidFlow = experimentFlowsJSON.ToJSON("Kid");
	            JSON educatorFlow = experimentFlowsJSON.ToJSON("Educator");
				JSON postFlow = experimentFlowsJSON.ToJSON("PostOnBoarding");

				CheckFlow(parentEducatorFlow, Flow.ParentEducator);
				CheckFlow(kidFlow, Flow.Kid);
				CheckFlow(educatorFlow, Flow.Educator);
				CheckFlow(postFlow, Flow.PostOnBoarding);
			}
		}

		/// <summary>
		/// Applies one config block to a flow, and an empty block changes nothing. Each key must be
		/// a ScreenName name, since Enum.Parse throws on any other string. Screens marked disabled
		/// are removed, and screens marked enabled are collected in the order the keys are read.
		/// Screens the block does not name are left in place.
		/// </summary>
		void CheckFlow (JSON flowJSON, Flow flowName)
		{
			//read the flow and check
			if (flowJSON.fields.Keys.Count > 0)
			{
				int flowIndex = m_flowsIndex[flowName];
				List <ScreenName> enabledScreens = new List<ScreenName>();

				foreach (var kvp in flowJSON.fields)
				{
					// Walks backwards so that RemoveAt does not shift an unvisited screen into the
					// current index. For example, the kid flow Level, Age, Gender, Name,
					// ProfileCreation, ProfileCreated with Gender disabled becomes Level, Age,
					// Name, ProfileCreation, ProfileCreated.
					for (int i = flows[flowIndex].subScreens.Count - 1; i >= 0; i--)
					{
						if(flows[flowIndex].subScreens[i].name == (ScreenName)System.Enum.Parse(typeof(ScreenName), kvp.Key))
						{
							if(((JSON)kvp.Value).ToBoolean("enabled"))
							{
								enabledScreens.Add((ScreenName)System.Enum.Parse(typeof(ScreenName), kvp.Key));
							}
							else
							{
								flows[flowIndex].subScreens.RemoveAt(i);
							}
						}
					}
				}

				// Each enabled screen is looked up in the trimmed list. When its index j differs
				// from its rank i among the enabled keys, Swap is called with j and i.
				for (int i = 0; i < enabledScreens.Count; i++)
				{
					for (int j = 0; j < flows[flowIndex].subScreens.Count; j++)
					{
						if(enabledScreens[i] == flows[flowIndex].subScreens[j].name)
						{
							if(j != i)
							{
								flows[flowIndex].subScreens.Swap(j, i);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each Create method builds one flow with its default screens, appends it to flows and
		/// records its index under its Flow key.
		/// </summary>
		ScreenFlow CreateReferralFlow ()
		{
			ScreenFlow referralFlow = new ScreenFlow ();
			referralFlow.flow = Flow.Referral;

			referralFlow.subScreens.Add (new SubScreen (ScreenName.Referral, false, string.Empty, TransitionEffect.Fade));

			flows.Add (referralFlow);
			m_flowsIndex.Add (Flow.Referral, flows.Count - 1);

			return referralFlow;
		}

		ScreenFlow CreateIntroFlow ()
		{
			ScreenFlow introFlow = new ScreenFlow ();
			introFlow.flow = Flow.Intro;

			introFlow.subScreens.Add (new SubScreen (ScreenName.Intro, true, "onboarding_home", TransitionEffect.Fade));
		
			flows.Add (introFlow);
			m_flowsIndex.Add (Flow.Intro, flows.Count - 1);
			
			return introFlow;
		}

		ScreenFlow CreateParentEducatorFlow ()
		{
			ScreenFlow parentEducatorFlow = new ScreenFlow ();
			parentEducatorFlow.flow = Flow.ParentEducator;

			parentEducatorFlow.subScreens.Add (new SubScreen (ScreenName.ParentEducator, true, "signup_person", TransitionEffect.Fade));

			flows.Add (parentEducatorFlow);
			m_flowsIndex.Add (Flow.ParentEducator, flows.Count - 1);
			
			return parentEducatorFlow;
		}

		/// <summary>
		/// The kid flow has the most default screens, and the "Kid" config block can remove or
		/// reorder any of them.
		/// </summary>
		ScreenFlow CreateKidFlow ()
		{
			ScreenFlow kidFlow = new ScreenFlow ();
			kidFlow.flow = Flow.Kid;

			kidFlow.subScreens.Add (new SubScreen (ScreenName.Level, true, "signup_level", TransitionEffect.Fade));
			kidFlow.subScreens.Add (new SubScreen (ScreenName.Age, true, "signup_age", TransitionEffect.Fade));
			kidFlow.subScreens.Add (new SubScreen (ScreenName.Gender, true, "signup_gender", TransitionEffect.Fade));
			kidFlow.subScreens.Add (new SubScreen (ScreenName.Name, true, "signup_name", TransitionEffect.Fade));
			kidFlow.subScreens.Add (new SubScreen (ScreenName.ProfileCreation, false, string.Empty, TransitionEffect.Normal));
			kidFlow.subScreens.Add (new SubScreen (ScreenName.ProfileCreated, false, string.Empty, TransitionEffect.Fade));


			flows.Add (kidFlow);
			m_flowsIndex.Add (Flow.Kid, flows.Count - 1);

			return kidFlow;
		}

		ScreenFlow CreateSignupFlow ()
		{
			ScreenFlow signupFlow = new ScreenFlow ();
			signupFlow.flow = Flow.Signup;

			signupFlow.subScreens.Add (new SubScreen (ScreenName.Signup, true, "signup_register", TransitionEffect.Fade));
			
			flows.Add (signupFlow);
			m_flowsIndex.Add (Flow.Signup, flows.Count - 1);

			return signupFlow;
		}

		/// <summary>
		/// When the "PostOnBoarding" block disables all three screens, the list empties and
		/// IsFlowActive reports this flow as inactive.
		/// </summary>
		ScreenFlow CreatePostOnBoardingFlow ()
		{
			ScreenFlow postOnBoardingFlow = new ScreenFlow ();
			postOnBoardingFlow.flow = Flow.PostOnBoarding;

			postOnBoardingFlow.subScreens.Add (new SubScreen (ScreenName.PostOnBoardingMethod, false, string.Empty, TransitionEffect.Fade));
			postOnBoardingFlow.subScreens.Add (new SubScreen (ScreenName.PostOnBoardingHelp, false, string.Empty, TransitionEffect.Fade));
			postOnBoardingFlow.subScreens.Add (new SubScreen (ScreenName.PostOnBoardingPaywall, false, string.Empty, TransitionEffect.Fade));
			
			flows.Add (postOnBoardingFlow);
			m_flowsIndex.Add (Flow.PostOnBoarding, flows.Count - 1);

			return postOnBoardingFlow;
		}

		/// <summary>
		/// Both educator screens can be removed or reordered through the "Educator" config block.
		/// </summary>
		ScreenFlow CreateEducatorFlow ()
		{
			ScreenFlow educatorFlow = new ScreenFlow ();
			educatorFlow.flow = Flow.Educator;

			educatorFlow.subScreens.Add (new SubScreen (ScreenName.Educator, true, "educator", TransitionEffect.Fade));
			educatorFlow.subScreens.Add (new SubScreen (ScreenName.EducatorFormulary, false, "educator_signup", TransitionEffect.Fade));
            
			
			flows.Add (educatorFlow);
			m_flowsIndex.Add (Flow.Educator, flows.Count - 1);

			return educatorFlow;
		}

		ScreenFlow CreateLoginFlow ()
		{
			ScreenFlow loginFlow = new ScreenFlow ();
			loginFlow.flow = Flow.Login;

			loginFlow.subScreens.Add (new SubScreen (ScreenName.Login, true, "login", TransitionEffect.Fade));
			
			flows.Add (loginFlow);
			m_flowsIndex.Add (Flow.Login, flows.Count - 1);

			return loginFlow;
		}

		ScreenFlow CreateEmailPasswordFlow ()
		{
			ScreenFlow emailPasswordFlow = new ScreenFlow ();
			emailPasswordFlow.flow = Flow.EmailPassword;

			emailPasswordFlow.subScreens.Add (new SubScreen (ScreenName.EmailPassword, true, string.Empty, TransitionEffect.Fade));
			
			flows.Add (emailPasswordFlow);
			m_flowsIndex.Add (Flow.EmailPassword, flows.Count - 1);
			
			return emailPasswordFlow;
		}

		ScreenFlow CreateForgotPasswordFlow ()
		{
			ScreenFlow forgotPasswordFlow = new ScreenFlow ();
			forgotPasswordFlow.flow = Flow.ForgotPassword;
			
			forgotPasswordFlow.subScreens.Add (new SubScreen (ScreenName.ForgotPassword, false, string.Empty, TransitionEffect.Fade));
			
			flows.Add (forgotPasswordFlow);
			m_flowsIndex.Add (Flow.ForgotPassword, flows.Count - 1);
			
			return forgotPasswordFlow;
		}
	}
}
