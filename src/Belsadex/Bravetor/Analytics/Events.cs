/*
 * Builds analytics events as an event name plus a dictionary of parameters, and hands them to
 * RalrezoEventMgr to be queued. Each typed Send method fills a dictionary whose keys are
 * lowercased Parameter names and passes it to SendEvent. SendEvent lowercases the event name,
 * merges in process-wide global parameters through CreateEvent, enqueues the resulting JSON, and
 * writes a one-line copy to Crashlytics on the main thread. Two static stores are shared by every
 * caller. Global parameters are merged into most events automatically; per-context parameters are
 * read only by the few methods that ask for them through GetContextParam. The nested classes only
 * group methods, and each of them routes through the outer SendEvent overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ionic.Zip;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using Belsadex.Bravetor.Analytics;

namespace Belsadex.Bravetor.Analytics
{
    /// <summary>
    /// Everything here is static, so callers never create an instance. Event and key strings on the
    /// wire come from enum member names through ToString and ToLower. Renaming a Name or Parameter
    /// member therefore renames the data that is sent, while reordering members or changing their
    /// numeric values has no effect on the strings.
    /// </summary>
    public class Events
    {
        // GLOBAL EVENT PARAMS
        private static Dictionary<Parameter, string> m_globalParams = new Dictionary<Parameter, string>();

        // CONTEXT EVENT PARAMS
        private static Dictionary<Context, Dictionary<Parameter, string>> m_contextParams = new Dictionary<Context, Dictionary<Parameter, string>>();

        //[NTF001] SendLessonStart Event
        public static void SendLessonStart(string lesson, string source, string prevLesson)
        {
            // The keys come from Parameter names lowercased, so Activity becomes "activity" and
            // Prev_Lesson becomes "prev_lesson". Dictionary.Add throws on a repeated key, so each
            // method in this file adds every key only once.
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add(Events.Parameter.Activity.ToString().ToLower(), lesson);
            dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
            dict.Add(Events.Parameter.Prev_Lesson.ToString().ToLower(), prevLesson);

            // The event name reaches the queue as "lesson_start". Global parameters are merged in
            // only for keys this dictionary does not already hold.
            SendEvent(Name.Lesson_Start, dict);
        }

        //[NTF003] SendLessonDownload
        public static void SendLessonDownload(string lesson, double time, Dictionary<string, Dictionary<string, object>> bundle_information)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add(Events.Parameter.Activity.ToString().ToLower(), lesson);
            // The double is converted with double.ToString() and no format provider, so the event
            // holds text that follows the current culture, not a numeric value.
            dict.Add(Events.Parameter.Time.ToString().ToLower(), time.ToString());
            // The nested bundle dictionary is stored by reference, not copied. If the caller
            // changes it before the event JSON is built, those changes are what gets serialized.
            dict.Add(Events.Parameter.Bundles.ToString().ToLower(), bundle_information);

            SendEvent(Name.Lesson_Download, dict);
        }

        //[NTF005] SendLessonPlay Event
        public static void SendLessonPlay(string time, string childLevel, string completed, string totalObjectives, string loadingTime, string lesson, string lessonLoaded, Hashtable info)
        {
            // Only the JSON is built here, by CreateLessonPlay below.
            JSON lessonPlay = CreateLessonPlay(time, childLevel, completed, totalObjectives, loadingTime, lesson, lessonLoaded, info);
            // The JSON overload only enqueues. This event therefore gets no Crashlytics log line,
            // unlike events sent through the name-based overloads.
            SendEvent(lessonPlay);
        }

        /// <summary>
        /// Public so that callers can build the lesson-play JSON without queueing it. The
        /// dictionary goes straight to RalrezoEventMgr.CreateEventJSON, so the global params are not
        /// merged into it.
        /// </summary>
        public static JSON CreateLessonPlay(string time, string childLevel, string completed, string totalObjectives, string loadingTime, string lesson, string lessonLoaded, Hashtable info)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            // The time argument is stored under "duration", not under "time".
            dict.Add(Events.Parameter.Duration.ToString().ToLower(), time);
            dict.Add(Events.Parameter.Child_Level.ToString().ToLower(), childLevel);
            dict.Add(Events.Parameter.Completed.ToString().ToLower(), completed);
            dict.Add(Events.Parameter.Total_Goals.ToString().ToLower(), totalObjectives);
            dict.Add(Events.Parameter.Loading_Time.ToString().ToLower(), loadingTime);
            // The Hashtable is stored by reference under "objectives". Its serialized form depends
            // on RalrezoEventMgr.CreateEventJSON.
            dict.Add(Events.Parameter.Objectives.ToString().ToLower(), info);
            dict.Add(Events.Parameter.Activity.ToString().ToLower(), lesson);
            dict.Add(Events.Parameter.Lesson_Loaded.ToString().ToLower(), lessonLoaded);

            // The name is lowercased here because this path bypasses the string SendEvent
            // overload, which would otherwise do it. Lesson_Play becomes "lesson_play".
            return RalrezoEventMgr.CreateEventJSON(Name.Lesson_Play.ToString().ToLower(), dict, true);
        }

        //[NTF007] Debug something
        public static void FakeBug(string lesson_id)
        {
            // Sends "fake_bug" carrying only the lesson id under "activity", plus any global
            // parameters.
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add(Events.Parameter.Activity.ToString().ToLower(), lesson_id);

            SendEvent(Name.Fake_Bug, dict);
        }

        public static void SendKidsModeParentalControl(string source, string feature, string mode, bool success)
        {
            // Parental_Control is shared by many methods in this file, each with a different key
            // set. This variant is the one that adds "feature" and "mode" beside "source" and
            // "success".
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
            dict.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
            dict.Add(Events.Parameter.Mode.ToString().ToLower(), mode);
            // The bool is boxed into the dictionary as a bool, not converted to text as success is
            // in some other Parental_Control senders.
            dict.Add(Events.Parameter.Success.ToString().ToLower(), success);
            SendEvent(Events.Name.Parental_Control, dict);
        }

        public static void SendRateUsRewardEnter()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            // Source and feature come from the Rate_Us_Reward context and must be set with
            // SetContextParam before this call. If they are unset, GetContextParam returns "None",
            // so the key is still sent with the value "None" rather than left out.
            dict.Add(Events.Parameter.Source.ToString().ToLower(), GetContextParam(Context.Rate_Us_Reward, Parameter.Source));
            dict.Add(Events.Parameter.Feature.ToString().ToLower(), GetContextParam(Context.Rate_Us_Reward, Parameter.Feature));
            SendEvent(Name.RateUs_Reward_Enter, dict);
        }

        public static void SendRateUsRewardExit()
        {
            // Reads the same two context slots as the enter event. Nothing here clears them, so
            // enter and exit report the same values unless SetContextParam or RemoveContextParam
            // runs in between.
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add(Events.Parameter.Source.ToString().ToLower(), GetContextParam(Context.Rate_Us_Reward, Parameter.Source));
            dict.Add(Events.Parameter.Feature.ToString().ToLower(), GetContextParam(Context.Rate_Us_Reward, Parameter.Feature));
            SendEvent(Name.RateUs_Reward_Exit, dict);
        }

        public static void SendRateUsRewardResult(int rating, string review)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            // The rating is boxed as an int, the only integer-valued parameter built in this file.
            dict.Add(Events.Parameter.Rating.ToString().ToLower(), rating);
            dict.Add(Events.Parameter.Review.ToString().ToLower(), review);
            SendEvent(Name.RateUs_Reward_Result, dict);
        }

        public static void SendReviewRewardThanksEnter()
        {
            // No dictionary is passed, so parameters is null. CreateEvent then builds a fresh
            // dictionary holding only global parameters, while the Crashlytics line serializes the
            // null that SendEvent still holds.
            SendEvent(Name.Review_Reward_Thanks_Enter);
        }

        public static void SendReviewRewardThanksResult(bool reviewIntention)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            // The intention flag goes under "review_intention", a boxed bool.
            dict.Add(Events.Parameter.Review_Intention.ToString().ToLower(), reviewIntention);
            SendEvent(Name.Review_Reward_Thanks_Result, dict);
        }

		public static void SendLessonTeaserEnter(string source, string activity)
		{
			// The activity argument goes under "activity" together with the source.
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
			dict.Add(Events.Parameter.Activity.ToString().ToLower(), activity);
			SendEvent(Name.Lesson_Teaser_Enter, dict);
		}

		public static void SendLessonTeaserExit(string source, string lesson)
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
			// The lesson argument is stored under "activity", the same key the enter event uses
			// for its activity argument.
			dict.Add(Events.Parameter.Activity.ToString().ToLower(), lesson);
			// The explicit true matches the default value of incPosition, so the call behaves
			// exactly like the two-argument form.
			SendEvent(Name.Lesson_Teaser_Exit, dict, true);
		}

        #region Generic Event Parameters

        /// <summary>
        /// name.ToString() yields the member name with its original casing, for example
        /// "Review_Reward_Thanks_Enter". The string overload lowercases it for the queued event but
        /// keeps the original casing in the Crashlytics line.
        /// </summary>
        public static void SendEvent(Name name, Dictionary<string, object> parameters = null, bool incPosition = true)
        {
            SendEvent(name.ToString(), parameters, incPosition);
        }

        /// <summary>
        /// Builds the event, queues it, then writes one crash-report log line for it. incPosition
        /// is passed through unchanged to RalrezoEventMgr.CreateEventJSON.
        /// </summary>
        public static void SendEvent(string name, Dictionary<string, object> parameters = null, bool incPosition = true)
        {
            // CreateEvent runs first and adds global parameters into the caller's dictionary in
            // place. When parameters is non-null, the log line built next therefore shows the
            // merged payload. When it is null, the dictionary CreateEvent creates stays local to
            // it, and the log line serializes null.
            SendEvent(CreateEvent(name.ToLower(), parameters, incPosition));
            // The text is fixed here on the calling thread, for example "Lesson_Start => "
            // followed by the serialized parameters. Later changes to the dictionary do not reach
            // the logged line.
            string json = name + " => " + JSON.SerializeAny(parameters);
            // Only the finished string is captured, and the Crashlytics call is deferred to the
            // main thread through RalrezoManager.RunOnMainThread. Enqueuing has already happened
            // by then, so the log may appear after the event is queued.
            RalrezoManager.RunOnMainThread(() => Fabric.Crashlytics.Crashlytics.Log(json));
        }

        public static JSON CreateEvent(string name, Dictionary<string, object> parameters = null, bool incPosition = true)
        {
            // Allows callers to pass null. The replacement dictionary is not handed back to the
            // caller, only folded into the returned JSON.
            if (parameters == null)
            {
                parameters = new Dictionary<string, object>();
            }

            // Merges each global entry unless the event already has that key or the value is null
            // or empty. Example: with global Source = "KidsMode" and an event dictionary that
            // already holds "source" = "menu", the event keeps "menu". Because the caller's
            // dictionary is modified in place, reusing one dictionary for a second event carries
            // the merged globals along with it.
            foreach (var kvp in m_globalParams)
            {
                // The key is derived the same way the typed methods derive theirs,
                // Parameter.Source becoming "source". This is what lets the ContainsKey test
                // detect a collision.
                string key = kvp.Key.ToString().ToLower();
                if (!parameters.ContainsKey(key) && !string.IsNullOrEmpty(kvp.Value))
                {
                    parameters.Add(key, kvp.Value);
                }
            }

            // Lowercasing again has no effect on names that come through the string overload, but
            // it covers direct callers of CreateEvent that pass mixed case.
            return RalrezoEventMgr.CreateEventJSON(name.ToLower(), parameters, incPosition);
        }

        public static void SendEvent(JSON json)
        {
            // Enqueues an already built event as is: no global merge, no lowercasing and no
            // Crashlytics line.
            RalrezoEventMgr.EnqueueEvent(json);
        }

        public static void SetGlobalParam(Parameter parameter, string value)
        {
            // The indexer overwrites any previous value. A null value is stored, reported as
            // "None" by GetGlobalParam, and skipped by CreateEvent.
            m_globalParams[parameter] = value;
        }

        public static void SetGlobalParam(Parameter parameter, Value value)
        {
            // Stores the enum member name without lowercasing, so Value.KidsMode is merged into
            // events as "KidsMode".
            SetGlobalParam(parameter, value.ToString());
        }

        public static void RemoveGlobalParam(Parameter parameter)
        {
            // Removing a parameter that was never set does nothing. After removal, GetGlobalParam
            // returns "None" and CreateEvent no longer adds the key.
            if (m_globalParams.ContainsKey(parameter))
            {
                m_globalParams.Remove(parameter);
            }
        }

        public static string GetGlobalParam(Parameter parameter)
        {
            string param = null;
            // TryGetValue leaves param null when the parameter was never set.
            m_globalParams.TryGetValue(parameter, out param);

            // Both a missing entry and a stored null become "None". A stored empty string is
            // returned as "", because only null is replaced.
            if (param == null)
            {
                param = Value.None.ToString();
            }

            return param;
        }

        public static void SetContextParam(Context context, Parameter parameter, string value)
        {
            // Creates the inner map on first use, so callers need no separate registration step
            // per context.
            if (!m_contextParams.ContainsKey(context))
            {
                m_contextParams.Add(context, new Dictionary<Parameter, string>());
            }

            // Overwrites any earlier value for the same context and parameter. Other contexts keep
            // their own value for the same Parameter.
            m_contextParams[context][parameter] = value;
        }

        public static void SetContextParam(Context context, Parameter parameter, Value value)
        {
            // As with globals, the Value name keeps its casing, for example "Kids_Launcher".
            SetContextParam(context, parameter, value.ToString());
        }

        public static void RemoveContextParam(Context context, Parameter parameter)
        {
            // Both levels are checked, so an unknown context or parameter is a no-op. The inner
            // map stays in place even after its last entry is removed.
            if (m_contextParams.ContainsKey(context) && m_contextParams[context].ContainsKey(parameter))
            {
                m_contextParams[context].Remove(parameter);
            }
        }

        public static string GetContextParam(Context context, Parameter parameter)
        {
            string param = null;
            // Guards against KeyNotFoundException when nothing was ever set for this context.
            if (m_contextParams.ContainsKey(context))
            {
                m_contextParams[context].TryGetValue(parameter, out param);
            }

            // Missing context, missing parameter and stored null all yield "None". An empty string
            // passes through unchanged.
            if (param == null)
            {
                param = Value.None.ToString();
            }

            return param;
        }

        /// <summary>
        /// Each member selects its own inner map in m_contextParams. The readers in this file are
        /// Launcher (Home.SendLauncherEnter), Activity (Home.SendActivitySelect), History (History
        /// events and Tutorial.SendTutorialEnter) and Rate_Us_Reward (the rate-us reward enter and
        /// exit events).
        /// </summary>
        public enum Context
        {
            Launcher,
            Activity,
            History,
            Rate_Us_Reward,
        }

        /// <summary>
        /// Event names as sent are the member names lowercased, so Subscription_Galrotro_enter
        /// becomes "subscription_galrotro_enter". Mixed casing among members has no effect on the
        /// queued name, only on the Crashlytics line.
        /// </summary>
        public enum Name
        {
            Active_User,
            Logout_Start,
            /// <summary>
            /// Sent by many methods across the nested classes. Receivers can tell the variants
            /// apart only by their keys and values, such as "feature" = "parents" or
            /// "login_provider" = "fb".
            /// </summary>
            Parental_Control,
            Internet_Failure,
            Internet_Go_offline,
            Internet_Go_online,
            Attribution,
            Session_Start,
            Session_Stop,
            Session_Restore,
            App_Open,
            Oxford_logo,
            Curriculum_Lesson,
            Curriculum_Medal,
            Curriculum_Plus_Info,
            Curriculum_Less_Info,
            Curriculum_Back,
            Curriculum_Enter,
            Curriculum_Exit,
            Material_Enter,
            Material_Load,
            Support_Enter,
            DiskManagement_Enter,
            DiskManagement_Exit,
            Login_Offline,
            Offline_Enter,
            Offline_Trial_Enter,
            Offline_Trial_Retry,
            Offline_Trial_Premium,
            Offline_Trial_Start,
            Offline_Trial_Back_Online,
            /// <summary>
            /// Sent by SendLessonStart as "lesson_start".
            /// </summary>
            Lesson_Start,
            Lesson_Play,
            Lesson_Download,
            Fake_Bug,
            Lesson_Start_Playing,
            Subscription_Enter,
            Subscription_Exit,
            Subscription_Purchase_Click,
            Subscription_tos,
            Subscription_Restore,
            Subscription_Purchase_OK,
            Subscription_Retry,
            Subscription_Purchase_Cancel,
            Subscription_Feedback,
            Subscription_Feedback_Expensive_Enter,
            Subscription_Error_Enter,
            Subscription_Feedback_Enter,
            Subscription_Feedback_Thx_Enter,
            Feedback_Other_Exit,
            Feedback_Other_Sent,
            Feedback_Different_Exit,
            Feedback_Different,
            Feedback_Thanks,
            Subscription_Enter_Share_Contacts,
            Share_Contacts,
            General_Intro,
            OnBoarding_Back,
            OnBoarding_Home,
            Signup_Start,
            Signup_Person,
            Educator_Create_Account,
            Signup_Level,
            Signup_Age,
            Signup_Gender,
            Signup_Name,
            Signup_Creating_Program,
            Signup_Program_Created,
            Signup_Validation_Fail,
            Signup_Sent,
            Signup_Result,
            Signup_Recover_Click,
            Signup_Recover_Sent,
            Signup_fb_click,
            PostOnBoarding_Method,
            PostOnBoarding_Help,
            PostOnBoarding_Basic,
            Login_Start,
            Login_Validation_Fail,
            Login_Sent,
            Login_Result,
            Login_Recover_Click,
            Login_Recover_Sent,
            Login_Fb_click,
            Launcher_Enter,
            Topic_Select,
            Activity_Open_Gift,
            Parents_Enter,
            Activity_Enter,
            Activity_Download,
            Activity_Exit,
            Activity_Select,
            Force_Update_Display,
            Force_Update_Click,
            Load_Time,
            Reports_Enter,
            Reports_Load,
            Reports_Exit,
            RateUs_Enter,
            RateUs_Result,
            RateUs_Feedback_Enter,
            RateUs_Feedback_Result,
            RateUs_Thanks_Enter,
            RateUs_Thanks_Result,
            RateUs_Reward_Enter,
            RateUs_Reward_Exit,
            RateUs_Reward_Result,
            Review_Reward_Thanks_Enter,
            Review_Reward_Thanks_Result,
            Push_Enter,
            Push_Result,
            Share_Enter,
            Share_Sent,
            Share_Exit,
            Learning_Gears_Enter,
            Learning_Gears_Exit,
            Lesson_Teaser_Enter,
            Lesson_Teaser_Exit,
            Launcher_Exit,
            Upgrade_Enter,
            Upgrade_Click,
            Teaser_Enter,
            Teaser_Exit,
            Referral_Enter,
            Referral_Exit,
            Referral_Sent,
            Referred_User_Enter,
            Referred_User_Exit,
            /// <summary>
            /// Log, Log_Error and Log_Info are sent only by the Logs class, each with incPosition
            /// set to false.
            /// </summary>
            Log,
            Log_Error,
            Log_Info,
            Parents_exit,
            Profile_Enter,
            Method_enter,
            Live_Enter,
            Signup_Permissions_Enter,
            Signup_Permissions_Sent,
            Signup_Permissions_Result,
            Favorites_Enter,
            Favorite_Activity_Added,
            Favorite_Activity_Removed,
            Subscription_Galrotro_enter,
            Subscription_Galrotro_exit,
            Galrotro_Cancel_Sent,
            Galrotro_Cancel_Result,
            Galrotro_Cancel_Exit,
            History_Enter,
            History_Exit,
            Tutorial_Enter,
            Tutorial_Exit,
            Deeplink_Open,
            NewContent_Enter
        }

        /// <summary>
        /// Each member becomes a payload key by lowercasing its name: Push_ID becomes "push_id" and
        /// Product_type becomes "product_type". The same members key m_globalParams and the inner
        /// context maps, so a global Source collides with an event's own "source".
        /// </summary>
        public enum Parameter
        {
            Source,
            Duration,
            /// <summary>
            /// Becomes "push_id" in Startup.SendAppOpen and Deeplink.DeeplinkOpen.
            /// </summary>
            Push_ID,
            Topic,
            Box,
            Option,
            Type,
            Game,
            Selected,
            Success,
            Time,
            Child_Level,
            Level_Start,
            Level_End,
            Completed,
            Hits,
            Mistakes,
            Name,
            Feature,
            Product,
            Total_Goals,
            Level_Name,
            Email,
            From,
            To,
            Description,
            Reason,
            Login_Provider,
            Signup_Provider,
            Level,
            Step_Id,
            Step_Description,
            Objectives,
            Loading_Time,
            Lesson_Loaded,
            Interruptions,
            Revenue,
            Currency,
            Age,
            Gender,
            Device,
            Version_Required,
            Outcome,
            Give_Feedback,
            Review_App,
            Share_Provider,
            Shared,
            Prev_Lesson,
            Referral_Provider,
            Bundles,
            Person,
            Login_Type,
            Product_type,
            Activity,
            Category,
            Activity_Loaded,
            Automatic,
            Give_Permission,
            Partner,
            Platform,
            /// <summary>
            /// Lowercasing removes the word boundary, so the key is "paymentscreen" with no
            /// underscore.
            /// </summary>
            PaymentScreen,
            Method,
            Autoplay,
            Mode,
            /// <summary>
            /// Sent as "playlistelement"; PlaylistWeight and PreviewDuration likewise become single
            /// lowercase words.
            /// </summary>
            PlaylistElement,
            PlaylistWeight,
            PreviewDuration,
            Locked,
            Deeplink_ID,
            Rating,
            Review,
            Review_Intention
        }

        /// <summary>
        /// Stored through the Value overloads of SetGlobalParam and SetContextParam by ToString,
        /// with casing kept and no lowercasing.
        /// </summary>
        public enum Value
        {
            /// <summary>
            /// Its name, "None", is what GetGlobalParam and GetContextParam return for absent
            /// entries.
            /// </summary>
            None,
            App_Open,
            EducatorsMode,
            KidsMode,
            PostOnboarding,
            Educators_Launcher,
            Kids_Launcher,
            Horizontal_Scroll,
            Arrows,
            Button,
            Scroll,
        }

        #endregion

        /// <summary>
        /// Account and connectivity events. Every method sends through the outer SendEvent.
        /// </summary>
        public class GeneralEvents
        {
            public static void SendActiveUser()
            {
                // An empty dictionary rather than null is passed, so global parameters land in it
                // and also appear in the Crashlytics line.
                SendEvent(Events.Name.Active_User, new Dictionary<string, object>());
            }

            public static void SendLogout(string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Logout_Start, dict);
            }

            /// <summary>
            /// This Parental_Control variant carries only "source" and "success".
            /// </summary>
            public static void SendLogoutParentalControl(string source, bool success)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dict.Add(Events.Parameter.Success.ToString().ToLower(), success);

                SendEvent(Events.Name.Parental_Control, dict);
            }

            /// <summary>
            /// The failure reason goes under "reason" with the text the caller supplies.
            /// </summary>
            public static void SendInternetFailure(string reason)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Reason.ToString().ToLower(), reason);

                SendEvent(Events.Name.Internet_Failure, dict);
            }

            /// <summary>
            /// The offline and online transitions carry no keys of their own, only merged globals.
            /// </summary>
            public static void GoOffline()
            {
                SendEvent(Events.Name.Internet_Go_offline, new Dictionary<string, object>());
            }

            public static void GoOnline()
            {
                SendEvent(Events.Name.Internet_Go_online, new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// Session lifecycle and attribution events.
        /// </summary>
        public class SessionEvents
        {
            public static void SendSessionStart()
            {
                SendEvent(Events.Name.Session_Start, new Dictionary<string, object>());
            }

            public static void SendSessionStop(string duration)
            {
                // The duration string is sent exactly as given. No parsing or unit conversion
                // happens here.
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Duration.ToString().ToLower(), duration);

                SendEvent(Events.Name.Session_Stop, dict);
            }

            public static void SendSessionRestore()
            {
                SendEvent(Events.Name.Session_Restore, new Dictionary<string, object>());
            }

            /// <summary>
            /// Reads six attribution values that something else saved in PlayerPrefs.
            /// </summary>
            public static void SendAttribution()
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                // The keys are literal strings, not Parameter names. A missing PlayerPrefs entry
                // yields an empty string, which is still sent, because empty-value filtering
                // applies only to global parameters.
                dic.Add("ad_group", PlayerPrefs.GetString("attributionAdgroup", string.Empty));
                dic.Add("campaign", PlayerPrefs.GetString("attributionCampaign", string.Empty));
                dic.Add("creative", PlayerPrefs.GetString("attributionCreative", string.Empty));
                dic.Add("network", PlayerPrefs.GetString("attributionNetwork", string.Empty));
                dic.Add("tracker_token", PlayerPrefs.GetString("attributionTrackerToken", string.Empty));
                dic.Add("tracker_name", PlayerPrefs.GetString("attributionTrackerName", string.Empty));

                SendEvent(Events.Name.Attribution, dic);
            }
        }

        /// <summary>
        /// Events sent while the app is opening.
        /// </summary>
        public class Startup
        {
            public static void SendAppOpen(string source, string pushID, string deeplinkID)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // Source, push id and deeplink id go in as given. Null values are accepted by
                // Dictionary.Add and stored as null.
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dict.Add(Events.Parameter.Push_ID.ToString().ToLower(), pushID);
                dict.Add(Events.Parameter.Deeplink_ID.ToString().ToLower(), deeplinkID);

                SendEvent(Events.Name.App_Open, dict);
            }

            public static void SendOxfordLogo()
            {
                // Sent as "oxford_logo" with only global parameters.
                SendEvent(Events.Name.Oxford_logo, new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// Curriculum screen events. Each method adds "source", plus "topic" or "activity" where it
        /// takes them.
        /// </summary>
        public class Curriculum
        {
            public static void SendCurriculumLesson(string source, string lessonTopic, string lessonID)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                // The lesson topic is sent under "topic" and the lesson id under "activity".
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);
                d.Add(Events.Parameter.Topic.ToString().ToLower(), lessonTopic);
                d.Add(Events.Parameter.Activity.ToString().ToLower(), lessonID);

                SendEvent(Events.Name.Curriculum_Lesson, d);
            }

            public static void SendCurriculumMedal(string source, string medalName)
            {
                // The medal name is stored under "topic". The plus-info, less-info and back events
                // below use the same two-key shape.
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);
                d.Add(Events.Parameter.Topic.ToString().ToLower(), medalName);

                SendEvent(Events.Name.Curriculum_Medal, d);
            }

            public static void SendCurriculumPlusInfo(string source, string medalName)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);
                d.Add(Events.Parameter.Topic.ToString().ToLower(), medalName);

                SendEvent(Events.Name.Curriculum_Plus_Info, d);
            }

            public static void SendCurriculumLessInfo(string source, string medalName)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);
                d.Add(Events.Parameter.Topic.ToString().ToLower(), medalName);

                SendEvent(Events.Name.Curriculum_Less_Info, d);
            }

            public static void SendCurriculumBack(string source, string medalName)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);
                d.Add(Events.Parameter.Topic.ToString().ToLower(), medalName);

                SendEvent(Events.Name.Curriculum_Back, d);
            }

            public static void SendCurriculumEnter(string source)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Curriculum_Enter, d);
            }

            public static void SendCurriculumExit(string source)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Curriculum_Exit, d);
            }
        }

        /// <summary>
        /// Material screen events.
        /// </summary>
        public class Material
        {
            public static void SendMaterialEnter(string source)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Material_Enter, d);
            }

            public static void SendMaterialParentalControl(string source, bool success)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);
                d.Add(Events.Parameter.Success.ToString().ToLower(), success);

                // This Parental_Control variant has no "feature" key, so it matches the support
                // and logout variants in shape.
                SendEvent(Events.Name.Parental_Control, d);
            }

            public static void SendMaterialLoad(string source, string duration, bool success)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);
                d.Add(Events.Parameter.Duration.ToString().ToLower(), duration);
                // Success is boxed as a bool, while the duration stays the caller's string.
                d.Add(Events.Parameter.Success.ToString().ToLower(), success);

                SendEvent(Events.Name.Material_Load, d);
            }

            public static void SendMaterialExit(string source, string duration)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);
                d.Add(Events.Parameter.Duration.ToString().ToLower(), duration);

                SendEvent(Events.Name.Material_Load, d);
            }
        }

        /// <summary>
        /// Support screen events.
        /// </summary>
        public class Support
        {
            public static void SendSupportEnter(string source)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Support_Enter, d);
            }

            public static void SendSupportParentalControl(string source, bool success)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);
                d.Add(Events.Parameter.Success.ToString().ToLower(), success);

                // Same payload shape as the other source-and-success Parental_Control senders.
                SendEvent(Events.Name.Parental_Control, d);
            }
        }

        /// <summary>
        /// Disk management screen events, each carrying only "source".
        /// </summary>
        public class DiskManagement
        {
            public static void SendDiskManagementEnter(string source)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.DiskManagement_Enter, d);
            }

            public static void SendDiskManagementExit(string source)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.DiskManagement_Exit, d);
            }
        }

        /// <summary>
        /// Offline and offline-trial events, each sent with an empty dictionary, so only global
        /// parameters appear.
        /// </summary>
        public class Offline
        {
            public static void SendLoginOffline()
            {
                SendEvent(Events.Name.Login_Offline, new Dictionary<string, object>());
            }

            public static void SendOfflineEnter()
            {
                SendEvent(Events.Name.Offline_Enter, new Dictionary<string, object>());
            }

            public static void SendOfflineTrialEnter()
            {
                SendEvent(Events.Name.Offline_Trial_Enter, new Dictionary<string, object>());
            }

            public static void SendOfflineTrialRetry()
            {
                SendEvent(Events.Name.Offline_Trial_Retry, new Dictionary<string, object>());
            }

            public static void SendOfflineTrialPremium()
            {
                SendEvent(Events.Name.Offline_Trial_Premium, new Dictionary<string, object>());
            }

            public static void SendOfflineTrialStart()
            {
                SendEvent(Events.Name.Offline_Trial_Start, new Dictionary<string, object>());
            }

            public static void SendOfflineTrialBackOnline()
            {
                SendEvent(Events.Name.Offline_Trial_Back_Online, new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// Purchase-flow events. Most share the keys source, feature, activity, product,
        /// product_type, partner and platform, filled from differently named arguments.
        /// </summary>
        public class Subscription
        {
            public static void SendSubscriptionEnter(string source, string feature, string game, string product_store_id, string product_type, string partner, string platform)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                // The game argument is sent under "activity", and product_store_id under
                // "product".
                dic.Add(Events.Parameter.Activity.ToString().ToLower(), game);
                dic.Add(Events.Parameter.Product.ToString().ToLower(), product_store_id);
                dic.Add(Events.Parameter.Product_type.ToString().ToLower(), product_type);
                dic.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
                dic.Add(Events.Parameter.Platform.ToString().ToLower(), platform);

                SendEvent(Events.Name.Subscription_Enter, dic);
            }

            public static void SendSubscriptionExit(string source, string feature, string game, string product_store_id, string product_type, string partner, string platform)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                dic.Add(Events.Parameter.Activity.ToString().ToLower(), game);
                dic.Add(Events.Parameter.Product.ToString().ToLower(), product_store_id);
                dic.Add(Events.Parameter.Product_type.ToString().ToLower(), product_type);
                dic.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
                dic.Add(Events.Parameter.Platform.ToString().ToLower(), platform);

                SendEvent(Events.Name.Subscription_Exit, dic);
            }

            public static void SendSubscriptionPurchaseClick(string source, string feature, string buyOptionID, string game, string product_store_id, string partner, string platform)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                dic.Add(Events.Parameter.Activity.ToString().ToLower(), game);
                dic.Add(Events.Parameter.Product.ToString().ToLower(), product_store_id);
                // The buy option id is sent under "product_type", not a dedicated key.
                dic.Add(Events.Parameter.Product_type.ToString().ToLower(), buyOptionID);
                dic.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
                dic.Add(Events.Parameter.Platform.ToString().ToLower(), platform);
            
                SendEvent(Events.Name.Subscription_Purchase_Click, dic);
            }

            public static void SendSubscriptionTos()
            {
                // Sent as "subscription_tos" with only global parameters.
                SendEvent(Events.Name.Subscription_tos, new Dictionary<string, object>());
            }

            public static void SendSubscriptionParentalControl(string source, string feature, string buyOptionID, string game, string success, string product_store_id, string partner, string platform)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                dic.Add(Events.Parameter.Activity.ToString().ToLower(), game);
                dic.Add(Events.Parameter.Product.ToString().ToLower(), product_store_id);
                dic.Add(Events.Parameter.Product_type.ToString().ToLower(), buyOptionID);
                // Success arrives as a string here and is stored as text, unlike the bool success
                // used by several other Parental_Control senders.
                dic.Add(Events.Parameter.Success.ToString().ToLower(), success);
                dic.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
                dic.Add(Events.Parameter.Platform.ToString().ToLower(), platform);

                SendEvent(Events.Name.Parental_Control, dic);
            }

            public static void SendSubscriptionRestore(string source, string feature, string game, string product_store_id, string product_type)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                dic.Add(Events.Parameter.Activity.ToString().ToLower(), game);
                dic.Add(Events.Parameter.Product.ToString().ToLower(), product_store_id);
                dic.Add(Events.Parameter.Product_type.ToString().ToLower(), product_type);

                SendEvent(Events.Name.Subscription_Restore, dic);
            }

            /// <summary>
            /// Here marketTitle fills "product", priceTotal fills "revenue" and marketCurrencyCode
            /// fills "currency", all as caller-supplied strings.
            /// </summary>
            public static void SendSubscriptionPurchaseOK(string source, string feature, string buyOptionID, string game, string priceTotal, string marketCurrencyCode, string marketTitle, string partner, string platform, string paymetScreen)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                dic.Add(Events.Parameter.Activity.ToString().ToLower(), game);
                dic.Add(Events.Parameter.Product.ToString().ToLower(), marketTitle);
                dic.Add(Events.Parameter.Product_type.ToString().ToLower(), buyOptionID);
                dic.Add(Events.Parameter.Revenue.ToString().ToLower(), priceTotal);
                dic.Add(Events.Parameter.Currency.ToString().ToLower(), marketCurrencyCode);
                dic.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
                dic.Add(Events.Parameter.Platform.ToString().ToLower(), platform);
                // Stored under "paymentscreen", the lowercased form of PaymentScreen.
                dic.Add(Events.Parameter.PaymentScreen.ToString().ToLower(), paymetScreen);
                SendEvent(Events.Name.Subscription_Purchase_OK, dic);
            }

            /// <summary>
            /// The retry event carries no "platform" key, unlike its neighbours.
            /// </summary>
            public static void SendSubscriptionRetry(string source, string feature, string buyOptionID, string game, string marketTitle, string partner)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                dic.Add(Events.Parameter.Activity.ToString().ToLower(), game);
                dic.Add(Events.Parameter.Product.ToString().ToLower(), marketTitle);
                dic.Add(Events.Parameter.Product_type.ToString().ToLower(), buyOptionID);
                dic.Add(Events.Parameter.Partner.ToString().ToLower(), partner);

                SendEvent(Events.Name.Subscription_Retry, dic);
            }

            public static void SendSubscriptionPurchaseCancel(string source, string feature, string buyOptionID, string game, string marketTitle, string partner, string platform)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                dic.Add(Events.Parameter.Activity.ToString().ToLower(), game);
                dic.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
                dic.Add(Events.Parameter.Product.ToString().ToLower(), marketTitle);
                dic.Add(Events.Parameter.Product_type.ToString().ToLower(), buyOptionID);
                dic.Add(Events.Parameter.Platform.ToString().ToLower(), platform);

                SendEvent(Events.Name.Subscription_Purchase_Cancel, dic);
            }

            /// <summary>
            /// The caller's reason is added under "reason" on top of the usual purchase keys.
            /// </summary>
            public static void SendSubscriptionFeedback(string source, string feature, string buyOptionID, string game, string reason, string marketTitle, string partner, string platform)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                dic.Add(Events.Parameter.Activity.ToString().ToLower(), game);
                dic.Add(Events.Parameter.Product.ToString().ToLower(), marketTitle);
                dic.Add(Events.Parameter.Product_type.ToString().ToLower(), buyOptionID);
                dic.Add(Events.Parameter.Reason.ToString().ToLower(), reason);
                dic.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
                dic.Add(Events.Parameter.Platform.ToString().ToLower(), platform);

                SendEvent(Events.Name.Subscription_Feedback, dic);
            }

            /// <summary>
            /// The activity id fills "activity" and marketTitle fills "product".
            /// </summary>
            public static void SendSubscriptionFeedbackExpensiveEnter(string source, string feature, string activity_id, string partner, string buyOptionId, string marketTitle, string platform)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                dic.Add(Events.Parameter.Activity.ToString().ToLower(), activity_id);
                dic.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
                dic.Add(Events.Parameter.Product.ToString().ToLower(), marketTitle);
                dic.Add(Events.Parameter.Product_type.ToString().ToLower(), buyOptionId);
                dic.Add(Events.Parameter.Platform.ToString().ToLower(), platform);

                SendEvent(Events.Name.Subscription_Feedback_Expensive_Enter, dic);
            }

            /// <summary>
            /// Only the free-text reason is sent, under "reason".
            /// </summary>
            public static void SendFeedbackDifferent(string reason)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Reason.ToString().ToLower(), reason);

                SendEvent(Events.Name.Feedback_Different, dic);
            }

            public static void SendFeedbackDifferentExit()
            {
                SendEvent(Events.Name.Feedback_Different_Exit, new Dictionary<string, object>());
            }

            public static void SendFeedbackThanks()
            {
                SendEvent(Events.Name.Feedback_Thanks, new Dictionary<string, object>());
            }

            /// <summary>
            /// The error, feedback and thanks enter events below build identical key sets and
            /// differ only in the event name.
            /// </summary>
            public static void SendSubscriptionErrorEnter(string source, string feature, string activity_id, string partner, string buyOptionId, string marketTitle, string platform)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                dic.Add(Events.Parameter.Activity.ToString().ToLower(), activity_id);
                dic.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
                dic.Add(Events.Parameter.Product.ToString().ToLower(), marketTitle);
                dic.Add(Events.Parameter.Platform.ToString().ToLower(), platform);
                dic.Add(Events.Parameter.Product_type.ToString().ToLower(), buyOptionId);

                SendEvent(Events.Name.Subscription_Error_Enter, dic);
            }

            public static void SendSubscriptionFeedbackEnter(string source, string feature, string activity_id, string partner, string buyOptionId, string marketTitle, string platform)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                dic.Add(Events.Parameter.Activity.ToString().ToLower(), activity_id);
                dic.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
                dic.Add(Events.Parameter.Product.ToString().ToLower(), marketTitle);
                dic.Add(Events.Parameter.Platform.ToString().ToLower(), platform);
                dic.Add(Events.Parameter.Product_type.ToString().ToLower(), buyOptionId);

                SendEvent(Events.Name.Subscription_Feedback_Enter, dic);
            }

            public static void SendSubscriptionFeedbackThxEnter(string source, string feature, string activity_id, string partner, string buyOptionId, string marketTitle, string platform)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                dic.Add(Events.Parameter.Activity.ToString().ToLower(), activity_id);
                dic.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
                dic.Add(Events.Parameter.Product.ToString().ToLower(), marketTitle);
                dic.Add(Events.Parameter.Platform.ToString().ToLower(), platform);
                dic.Add(Events.Parameter.Product_type.ToString().ToLower(), buyOptionId);

                SendEvent(Events.Name.Subscription_Feedback_Thx_Enter, dic);
            }
        }

        /// <summary>
        /// Contact-sharing events reached from the subscription flow.
        /// </summary>
        public class ShareContacts
        {
            public static void SendSubscriptionEnterShareContacts(string source, string feature, string buyOptionID, string game, string product_store_id, string product_type)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add(Events.Parameter.Source.ToString().ToLower(), source);
                d.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                // This method puts the game under "game", while the Subscription methods put it
                // under "activity".
                d.Add(Events.Parameter.Game.ToString().ToLower(), game);
                d.Add(Events.Parameter.Product.ToString().ToLower(), product_store_id);
                d.Add(Events.Parameter.Product_type.ToString().ToLower(), product_type);

                SendEvent(Events.Name.Subscription_Enter_Share_Contacts, d);
            }

            public static void SendContacts()
            {
                // Sent as "share_contacts" with only global parameters.
                SendEvent(Events.Name.Share_Contacts, new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// General onboarding navigation events.
        /// </summary>
        public class OnBoardingGeneral
        {
            public static void SendGeneralIntro(string time)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                // A literal key, equal to what Parameter.Time would produce, so a global Time
                // value would not overwrite it.
                d.Add("time", time);

                SendEvent(Events.Name.General_Intro, d);
            }

            public static void SendOnBoardingBack(string from, string to)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The screens left and entered are sent under "from" and "to".
                dict.Add(Events.Parameter.From.ToString().ToLower(), from);
                dict.Add(Events.Parameter.To.ToString().ToLower(), to);

                SendEvent(Events.Name.OnBoarding_Back, dict);
            }

            public static void SendOnboardingHome()
            {
                SendEvent(Events.Name.OnBoarding_Home, new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// Signup-flow events.
        /// </summary>
        public class OnBoardingSignup
        {
            public static void SendSignupStart(string provider)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The provider argument is sent under "source".
                dict.Add(Events.Parameter.Source.ToString().ToLower(), provider);

                SendEvent(Events.Name.Signup_Start, dict);
            }

            public static void SendSignupPerson(string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The argument is sent under "person".
                dict.Add(Events.Parameter.Person.ToString().ToLower(), source);

                SendEvent(Events.Name.Signup_Person, dict);
            }

            public static void SendEducatorCreateAccount()
            {
                SendEvent(Events.Name.Educator_Create_Account, new Dictionary<string, object>());
            }

            public static void SendSignupLevel(string level, string levelName)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // Both the level and its display name are sent as strings.
                dict.Add(Events.Parameter.Level.ToString().ToLower(), level);
                dict.Add(Events.Parameter.Level_Name.ToString().ToLower(), levelName);

                SendEvent(Events.Name.Signup_Level, dict);
            }

            public static void SendSignupAge(string age)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Age.ToString().ToLower(), age);

                SendEvent(Events.Name.Signup_Age, dict);
            }

            public static void SendSignupGender(string gender)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Gender.ToString().ToLower(), gender);

                SendEvent(Events.Name.Signup_Gender, dict);
            }

            public static void SendSignupName(string name)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Name.ToString().ToLower(), name);

                SendEvent(Events.Name.Signup_Name, dict);
            }

            public static void CreatingProgramPassed()
            {
                SendEvent(Events.Name.Signup_Creating_Program, new Dictionary<string, object>());
            }

            public static void SendProgramCreated()
            {
                SendEvent(Events.Name.Signup_Program_Created, new Dictionary<string, object>());
            }

            /// <summary>
            /// With the default reason, "reason" is sent as an empty string rather than left out.
            /// </summary>
            public static void SendSignupValidationFail(string provider, string reason = "")
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Signup_Provider.ToString().ToLower(), provider);
                dict.Add(Events.Parameter.Reason.ToString().ToLower(), reason);

                SendEvent(Events.Name.Signup_Validation_Fail, dict);
            }

            /// <summary>
            /// Email and source default to empty strings, which are still sent as keys.
            /// </summary>
            public static void SendSignupSent(string provider, string email = "", string source = "")
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Signup_Provider.ToString().ToLower(), provider);
                dict.Add(Events.Parameter.Email.ToString().ToLower(), email);
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Signup_Sent, dict);
            }

            public static void SendSignupResult(string provider, string success, string source, string reason = "")
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Signup_Provider.ToString().ToLower(), provider);
                // Success is a string here, stored as given.
                dict.Add(Events.Parameter.Success.ToString().ToLower(), success);
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dict.Add(Events.Parameter.Reason.ToString().ToLower(), reason);

                SendEvent(Events.Name.Signup_Result, dict);
            }

            public static void SendSignupRecoverClick()
            {
                // No dictionary is passed, so only global parameters are in the event and the
                // Crashlytics line shows a null payload.
                SendEvent(Events.Name.Signup_Recover_Click);
            }

            public static void SendSignupRecoverSent(string email)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Email.ToString().ToLower(), email);

                SendEvent(Events.Name.Signup_Recover_Sent, dict);
            }

            public static void SignupFbClick()
            {
                SendEvent(Events.Name.Signup_fb_click, new Dictionary<string, object>());
            }

            /// <summary>
            /// The provider is fixed to "fb" under "signup_provider", which tells this
            /// Parental_Control variant apart from the login one keyed by "login_provider".
            /// </summary>
            public static void SendFacebookSignupParentalControl(string source, bool success)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dict.Add(Events.Parameter.Signup_Provider.ToString().ToLower(), "fb");
                dict.Add(Events.Parameter.Success.ToString().ToLower(), success);

                SendEvent(Events.Name.Parental_Control, dict);
            }

            /// <summary>
            /// The time spent on the page goes under "duration". The help and basic variants below
            /// do the same.
            /// </summary>
            public static void SendSignupPostOnBoardingMethod(string timeInPage)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Duration.ToString().ToLower(), timeInPage);

                SendEvent(Events.Name.PostOnBoarding_Method, dict);
            }

            public static void SendSignupPostOnBoardingHelp(string timeInPage)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Duration.ToString().ToLower(), timeInPage);

                SendEvent(Events.Name.PostOnBoarding_Help, dict);
            }

            public static void SendSignupPostOnBoardingBasic(string timeInPage)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Duration.ToString().ToLower(), timeInPage);

                SendEvent(Events.Name.PostOnBoarding_Basic, dict);
            }
        }

        /// <summary>
        /// Login-flow events, mirroring the signup ones with Login_Provider keys.
        /// </summary>
        public class OnBoardingLogin
        {
            public static void SendLoginStart(string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Login_Start, dict);
            }

            public static void SendLoginValidationFail(string provider, string reason = "")
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Login_Provider.ToString().ToLower(), provider);
                dict.Add(Events.Parameter.Reason.ToString().ToLower(), reason);

                SendEvent(Events.Name.Login_Validation_Fail, dict);
            }

            /// <summary>
            /// Source defaults to "login" here, while SendSignupSent defaults it to an empty
            /// string.
            /// </summary>
            public static void SendLoginSent(string provider, string login_type, string email = "", string source = "login")
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Login_Provider.ToString().ToLower(), provider);
                dict.Add(Events.Parameter.Email.ToString().ToLower(), email);
                dict.Add(Events.Parameter.Login_Type.ToString().ToLower(), login_type);
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Login_Sent, dict);
            }

            /// <summary>
            /// The key set matches SendLoginSent minus email plus success and reason. Reason
            /// defaults to an empty string that is still sent.
            /// </summary>
            public static void SendLoginResult(string provider, string success, string login_type, string reason = "", string source = "login")
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Login_Provider.ToString().ToLower(), provider);
                dict.Add(Events.Parameter.Success.ToString().ToLower(), success);
                dict.Add(Events.Parameter.Reason.ToString().ToLower(), reason);
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dict.Add(Events.Parameter.Login_Type.ToString().ToLower(), login_type);

                SendEvent(Events.Name.Login_Result, dict);
            }

            public static void SendLoginRecoverClick()
            {
                // Sent without a dictionary, so the payload holds only global parameters.
                SendEvent(Events.Name.Login_Recover_Click);
            }

            public static void SendLoginRecoverSent(string email)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Email.ToString().ToLower(), email);

                SendEvent(Events.Name.Login_Recover_Sent, dict);
            }

            public static void SendFacebookLoginParentalControl(string source, bool success)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                // Uses "login_provider" = "fb", separating it from the signup variant in
                // Parental_Control data.
                dict.Add(Events.Parameter.Login_Provider.ToString().ToLower(), "fb");
                dict.Add(Events.Parameter.Success.ToString().ToLower(), success);

                SendEvent(Events.Name.Parental_Control, dict);
            }

            public static void LoginFbClick()
            {
                SendEvent(Events.Name.Login_Fb_click, new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// Launcher and activity events from the home screen.
        /// </summary>
        public class Home
        {
            public static void SendLauncherEnter(string mode)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The source comes from the Launcher context, set earlier through SetContextParam.
                // If it is unset, "None" is sent.
                dict.Add(Events.Parameter.Source.ToString().ToLower(), GetContextParam(Context.Launcher, Parameter.Source));
                dict.Add(Events.Parameter.Mode.ToString().ToLower(), mode);

                SendEvent(Events.Name.Launcher_Enter, dict);
            }

            public static void SendTopicSelect(string topicID, string method)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The topic id and the selection method are sent under "topic" and "method".
                dict.Add(Events.Parameter.Topic.ToString().ToLower(), topicID);
                dict.Add(Events.Parameter.Method.ToString().ToLower(), method);

                SendEvent(Events.Name.Topic_Select, dict);
            }

            public static void SendActivityOpenGift(string activity, string type, string category, string topic, string partner)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Activity.ToString().ToLower(), activity);
                dict.Add(Events.Parameter.Type.ToString().ToLower(), type);
                dict.Add(Events.Parameter.Category.ToString().ToLower(), category);
                dict.Add(Events.Parameter.Topic.ToString().ToLower(), topic);
                dict.Add(Events.Parameter.Partner.ToString().ToLower(), partner);

                SendEvent(Events.Name.Activity_Open_Gift, dict);
            }

            public static void SendParentsEnter(string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Parents_Enter, dict);
            }

            public static void SendParentsParentalControl(string source, bool success)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                // The fixed feature "parents" separates this Parental_Control variant from the
                // "activity" one below.
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), "parents");
                dic.Add(Events.Parameter.Success.ToString().ToLower(), success);
                SendEvent(Events.Name.Parental_Control, dic);
            }

            public static void SendActivityParentalControl(string source, bool success)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(Events.Parameter.Source.ToString().ToLower(), source);
                // The fixed feature "activity" marks this Parental_Control variant.
                dic.Add(Events.Parameter.Feature.ToString().ToLower(), "activity");
                dic.Add(Events.Parameter.Success.ToString().ToLower(), success);
                SendEvent(Events.Name.Parental_Control, dic);
            }

            public static void SendActivityEnter(string activity, string type, string category, string topic, string partner, bool autoplay=false)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Activity.ToString().ToLower(), activity);
                dict.Add(Events.Parameter.Type.ToString().ToLower(), type);
                dict.Add(Events.Parameter.Category.ToString().ToLower(), category);
                dict.Add(Events.Parameter.Topic.ToString().ToLower(), topic);
                dict.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
                // Autoplay defaults to false and is boxed as a bool.
                dict.Add(Events.Parameter.Autoplay.ToString().ToLower(), autoplay);

                SendEvent(Events.Name.Activity_Enter, dict);
            }

            public static void SendActivityDownload(string activity, string type, string category, string topic, bool alwaysDownload, string partner)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Activity.ToString().ToLower(), activity);
                dict.Add(Events.Parameter.Type.ToString().ToLower(), type);
                dict.Add(Events.Parameter.Category.ToString().ToLower(), category);
                dict.Add(Events.Parameter.Topic.ToString().ToLower(), topic);
                // The alwaysDownload flag is sent under "automatic".
                dict.Add(Events.Parameter.Automatic.ToString().ToLower(), alwaysDownload);
                dict.Add(Events.Parameter.Partner.ToString().ToLower(), partner);

                SendEvent(Events.Name.Activity_Download, dict);
            }
			/// <summary>
			/// Builds the richest payload in the file, fifteen keys. Completed, activityLoaded and
			/// playlistElement are bools, and objectivesInfo is a Hashtable stored by reference.
			/// </summary>
			public static void SendActivityExit(string activity, string type, string category, string topic, string duration, string childLevel, bool completed, string totalGoals, string loadingTime, Hashtable objectivesInfo, bool activityLoaded, string partner, bool playlistElement, string playlistWeight, string previewDuration)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Activity.ToString().ToLower(), activity);
                dict.Add(Events.Parameter.Type.ToString().ToLower(), type);
                dict.Add(Events.Parameter.Category.ToString().ToLower(), category);
                dict.Add(Events.Parameter.Topic.ToString().ToLower(), topic);
                dict.Add(Events.Parameter.Duration.ToString().ToLower(), duration);
                dict.Add(Events.Parameter.Child_Level.ToString().ToLower(), childLevel);
                // Completed is a bool here, whereas CreateLessonPlay takes the same "completed"
                // key as a string.
                dict.Add(Events.Parameter.Completed.ToString().ToLower(), completed);
                dict.Add(Events.Parameter.Total_Goals.ToString().ToLower(), totalGoals);
                dict.Add(Events.Parameter.Loading_Time.ToString().ToLower(), loadingTime);
                dict.Add(Events.Parameter.Objectives.ToString().ToLower(), objectivesInfo);
                dict.Add(Events.Parameter.Activity_Loaded.ToString().ToLower(), activityLoaded);
                dict.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
                dict.Add(Events.Parameter.PlaylistElement.ToString().ToLower(), playlistElement);
				dict.Add(Events.Parameter.PlaylistWeight.ToString().ToLower(), playlistWeight);
				dict.Add(Events.Parameter.PreviewDuration.ToString().ToLower(), previewDuration);

                SendEvent(Events.Name.Activity_Exit, dict);
            }

            public static void SendActivitySelect(string activity, string type, string category, string topic, string partner, bool locked)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Activity.ToString().ToLower(), activity);
                dict.Add(Events.Parameter.Type.ToString().ToLower(), type);
                dict.Add(Events.Parameter.Category.ToString().ToLower(), category);
                dict.Add(Events.Parameter.Topic.ToString().ToLower(), topic);
                dict.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
                // Locked is boxed as a bool.
                dict.Add(Events.Parameter.Locked.ToString().ToLower(), locked);
                // The source comes from the Activity context rather than from an argument, so it
                // must be set before this call or "None" is sent.
                dict.Add(Events.Parameter.Source.ToString().ToLower(), GetContextParam(Context.Activity, Parameter.Source));

                SendEvent(Events.Name.Activity_Select, dict);
            }
        }

        /// <summary>
        /// Forced-update prompt events, keyed by the required version string.
        /// </summary>
        public class ForceUpdate
        {
            public static void ForceUpdateDisplay(string minimunVersionRequired)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Version_Required.ToString().ToLower(), minimunVersionRequired);

                SendEvent(Events.Name.Force_Update_Display, dict);
            }

            public static void ForceUpdateClick(string minimunVersionRequired)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Version_Required.ToString().ToLower(), minimunVersionRequired);

                SendEvent(Events.Name.Force_Update_Click, dict);
            }
        }

        /// <summary>
        /// Loading-time measurements.
        /// </summary>
        public class Stats
        {
            public static void SendLoadingTime(string source, string loadingTime)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The loading time is sent under "time", and the device model comes from
                // ContextAPI.deviceModel.
                dict.Add(Events.Parameter.Time.ToString().ToLower(), loadingTime);
                dict.Add(Events.Parameter.Device.ToString().ToLower(), ContextAPI.deviceModel);
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Load_Time, dict);
            }
        }

        /// <summary>
        /// Report screen events.
        /// </summary>
        public class Reports
        {
            public static void SendReportsEnter(string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Reports_Enter, dict);
            }

            public static void SendReportsParentalControl(string source, string success)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                // Success is stored as the caller's string.
                dict.Add(Events.Parameter.Success.ToString().ToLower(), success);

                SendEvent(Events.Name.Parental_Control, dict);
            }

            public static void SendReportsLoad(string source, string duration, string success)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dict.Add(Events.Parameter.Duration.ToString().ToLower(), duration);
                // Duration and success are both strings here.
                dict.Add(Events.Parameter.Success.ToString().ToLower(), success);

                SendEvent(Events.Name.Reports_Load, dict);
            }

            public static void SendReportsExit(string source, string duration)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dict.Add(Events.Parameter.Duration.ToString().ToLower(), duration);

                SendEvent(Events.Name.Reports_Exit, dict);
            }
        }

        /// <summary>
        /// Rate-us prompt events.
        /// </summary>
        public class RateUs
        {
            public static void SendRateUsEnter(string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.RateUs_Enter, dict);
            }

            public static void SendRateUsResult(string result, string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The result is sent under "outcome".
                dict.Add(Events.Parameter.Outcome.ToString().ToLower(), result);
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.RateUs_Result, dict);
            }

            public static void SendRateUsFeedbackEnter(string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.RateUs_Feedback_Enter, dict);
            }

            public static void SendRateUsFeedbackResult(string result, string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The feedback answer is sent under "give_feedback".
                dict.Add(Events.Parameter.Give_Feedback.ToString().ToLower(), result);
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.RateUs_Feedback_Result, dict);
            }

            public static void SendRateUsThanksEnter(string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.RateUs_Thanks_Enter, dict);
            }

            public static void SendRateUsThanksResult(string result, string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The answer is sent under "review_app".
                dict.Add(Events.Parameter.Review_App.ToString().ToLower(), result);
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.RateUs_Thanks_Result, dict);
            }

            /// <summary>
            /// This method and SendRateUsThanksParentalControl build identical payloads, so their
            /// Parental_Control events differ only by the source value passed in.
            /// </summary>
            public static void SendRateUsFeedbackParentalControl(string source, bool success)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dict.Add(Events.Parameter.Success.ToString().ToLower(), success);

                SendEvent(Events.Name.Parental_Control, dict);
            }

            public static void SendRateUsThanksParentalControl(string source, bool success)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dict.Add(Events.Parameter.Success.ToString().ToLower(), success);

                SendEvent(Events.Name.Parental_Control, dict);
            }
        }

        /// <summary>
        /// Push-permission prompt events.
        /// </summary>
        public class Notification {
            public static void SendPushEnter()
            {
                // No dictionary is passed, so the payload is only global parameters.
                SendEvent(Events.Name.Push_Enter);
            }

            public static void SendPushResult(string result)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The result is stored under "outcome", the same key the rate-us result uses.
                dict.Add(Events.Parameter.Outcome.ToString().ToLower(), result);

                SendEvent(Events.Name.Push_Result, dict);
            }
        }

        /// <summary>
        /// The one nested class declared static. The others are non-static but contain only static
        /// members.
        /// </summary>
        public static class Share
        {
            public static void SendShareEnter()
            {
                SendEvent(Events.Name.Share_Enter);
            }

            public static void SendShareSent(string provider)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The provider goes under "share_provider", a different key from the
                // "referral_provider" used by Referral.SendShareSent.
                dict.Add(Events.Parameter.Share_Provider.ToString().ToLower(), provider);

                SendEvent(Events.Name.Share_Sent, dict);
            }

            public static void SendShareExit(string shared)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // "shared" holds a string here, whereas Referral.Exit stores a bool under the same
                // key.
                dict.Add(Events.Parameter.Shared.ToString().ToLower(), shared);

                SendEvent(Events.Name.Share_Exit, dict);
            }
        }

        /// <summary>
        /// Learning gears screen events.
        /// </summary>
        public class LearningGears
        {
            public static void SendLearningGearsEnter(string lesson, string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The lesson argument is sent under "activity".
                dict.Add(Events.Parameter.Activity.ToString().ToLower(), lesson);
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Learning_Gears_Enter, dict);
            }

            public static void SendLearningGearsExit(string activity, string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Activity.ToString().ToLower(), activity);
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Learning_Gears_Exit, dict);
            }
        }

        /// <summary>
        /// Launcher and upgrade events sent without any dictionary.
        /// </summary>
        public class StandAlone
        {
            public static void SendSALauncherEnter()
            {
                // Uses the same event name as Home.SendLauncherEnter but has no "source" or "mode"
                // keys, only global parameters.
                SendEvent(Events.Name.Launcher_Enter);
            }

            public static void SendSALauncherExit()
            {
                SendEvent(Events.Name.Launcher_Exit);
            }

            public static void SendSAUpgradeEnter()
            {
                SendEvent(Events.Name.Upgrade_Enter);
            }

            public static void SendSAUpgradeClick()
            {
                SendEvent(Events.Name.Upgrade_Click);
            }
        }

        /// <summary>
        /// Teaser_Enter and Teaser_Exit are names separate from Lesson_Teaser_Enter and
        /// Lesson_Teaser_Exit used by the outer class.
        /// </summary>
        public class Teaser
        {
            public static void SendTeaserEnter(string source, string feature, string activity)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dict.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                dict.Add(Events.Parameter.Activity.ToString().ToLower(), activity);

                SendEvent(Events.Name.Teaser_Enter, dict);
            }

            public static void SendTeaserExit(string source, string feature, string activity, string partner)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dict.Add(Events.Parameter.Feature.ToString().ToLower(), feature);
                dict.Add(Events.Parameter.Activity.ToString().ToLower(), activity);
                // The exit event adds "partner", which the enter event does not send.
                dict.Add(Events.Parameter.Partner.ToString().ToLower(), partner);
   
                SendEvent(Events.Name.Teaser_Exit, dict);
            }
        }

        /// <summary>
        /// Referral sharing events.
        /// </summary>
        public class Referral
        {
            public static void SendReferralEnter(string source, string feature)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dict.Add(Events.Parameter.Feature.ToString().ToLower(), feature);

                SendEvent(Events.Name.Referral_Enter, dict);
            }

            public static void Exit(bool shared, string source, string feature)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // Shared is boxed as a bool under "shared".
                dict.Add(Events.Parameter.Shared.ToString().ToLower(), shared);
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dict.Add(Events.Parameter.Feature.ToString().ToLower(), feature);

                SendEvent(Events.Name.Referral_Exit, dict);
            }

            public static void SendShareSent(string provider, string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The provider goes under "referral_provider", and the event name is
                // Referral_Sent, not Share_Sent.
                dict.Add(Events.Parameter.Referral_Provider.ToString().ToLower(), provider);
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Referral_Sent, dict);
            }

            public static void SendReferredUserEnter()
            {
                // The referred-user enter and exit events carry only global parameters.
                SendEvent(Events.Name.Referred_User_Enter, new Dictionary<string, object>());
            }

            public static void SendReferredUserExit()
            {
                SendEvent(Events.Name.Referred_User_Exit, new Dictionary<string, object>());
            }

        }

        /// <summary>
        /// Signup permission prompt events.
        /// </summary>
        public class Permission {
            public static void SendPermissionlEnter()
            {
                SendEvent(Events.Name.Signup_Permissions_Enter, new Dictionary<string, object>());
            }

            public static void SendPermissionSent(bool success)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The answer is boxed as a bool under "give_permission".
                dict.Add(Events.Parameter.Give_Permission.ToString().ToLower(),success);

                SendEvent(Events.Name.Signup_Permissions_Sent, dict);
            }

            public static void SendPermissionResult(bool success)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // Success is boxed as a bool.
                dict.Add(Events.Parameter.Success.ToString().ToLower(), success);

                SendEvent(Events.Name.Signup_Permissions_Result, dict);
            }
        }

        /// <summary>
        /// Diagnostic events sent with incPosition set to false. Global parameters are still merged
        /// in, and a Crashlytics line is still written for them.
        /// </summary>
        public class Logs
        {
            public static void SendLogError(string name, object data)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // Literal keys "error_name" and "error_data" are used, not Parameter names.
                dict.Add("error_name", name);
                // Any object is reduced to its ToString() text, and null becomes an empty string.
                dict.Add("error_data", data != null ? data.ToString() : string.Empty);

                // The device model comes from Unity's SystemInfo.deviceModel, while
                // Stats.SendLoadingTime uses ContextAPI.deviceModel.
                dict.Add("device_model", SystemInfo.deviceModel);
                // The RuntimePlatform value is sent by name, for example "Android".
                dict.Add("platform", Application.platform.ToString());
                dict.Add("version", ContextAPI.versionCode);

                // Passes false so RalrezoEventMgr.CreateEventJSON receives incPosition false for
                // log events.
                SendEvent(Events.Name.Log_Error, dict, false);
            }

            public static void SendLogInfo(string name, object data)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The info event reuses the "error_name" and "error_data" keys, so it differs from
                // an error event only by its event name.
                dict.Add("error_name", name);
                dict.Add("error_data", data != null ? data.ToString() : string.Empty);

                dict.Add("device_model", SystemInfo.deviceModel);
                dict.Add("platform", Application.platform.ToString());
                dict.Add("version", ContextAPI.versionCode);

                SendEvent(Events.Name.Log_Info, dict, false);
            }

            public static void SendLog(string name, object data)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // Plain logs use "log_name" and "log_data" instead of the error keys.
                dict.Add("log_name", name);
                dict.Add("log_data", data != null ? data.ToString() : string.Empty);

                dict.Add("device_model", SystemInfo.deviceModel);
                dict.Add("platform", Application.platform.ToString());
                dict.Add("version", ContextAPI.versionCode);

                SendEvent(Events.Name.Log, dict, false);
            }
        }
        /// <summary>
        /// Parent-area events. Several reuse event names sent by other groups, such as
        /// Reports_Enter, Curriculum_Enter and Support_Enter, with the same single "source" key.
        /// </summary>
        public class ForParents
        {
            public static void SendExit()
            {
                // Sent as "parents_exit" with only global parameters.
                SendEvent(Events.Name.Parents_exit, new Dictionary<string, object>());
            }
            public static void SendProfileEnter(string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Profile_Enter, dict);
            }

            public static void SendReportsEnter(string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Reports_Enter, dict);
            }
            /// <summary>
            /// Produces the same event name and keys as LearningGears.SendLearningGearsEnter, but
            /// takes its arguments in the order source, activity.
            /// </summary>
            public static void SendLearningGears(string source, string activity)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);
                dict.Add(Events.Parameter.Activity.ToString().ToLower(), activity);

                SendEvent(Events.Name.Learning_Gears_Enter, dict);
            }
            public static void SendCurriculumEnter(string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Curriculum_Enter, dict);
            }

            public static void SendMethodEnter(string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Method_enter, dict);
            }

            public static void SendSupportEnter(string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Support_Enter, dict);
            }

            public static void SendLiveEnter(string source)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), source);

                SendEvent(Events.Name.Live_Enter, dict);
            }
        }

        /// <summary>
        /// Favorites screen events.
        /// </summary>
        public class Favorites
        {
            public static void SendFavoritesEnter()
            {
                SendEvent(Events.Name.Favorites_Enter, new Dictionary<string, object>());
            }
            public static void SendFavoriteActivityAdded(string activity, string partner)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // The activity and its partner are sent under "activity" and "partner".
                dict.Add(Events.Parameter.Activity.ToString().ToLower(), activity);
                dict.Add(Events.Parameter.Partner.ToString().ToLower(), partner);

                SendEvent(Events.Name.Favorite_Activity_Added, dict);
            }
            public static void SendFavoriteActivityRemoved(string activity, string partner)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Activity.ToString().ToLower(), activity);
                dict.Add(Events.Parameter.Partner.ToString().ToLower(), partner);

                SendEvent(Events.Name.Favorite_Activity_Removed, dict);
            }
        }

        /// <summary>
        /// Galrotro screens. Its purchase and parental-control methods forward to Subscription, so
        /// those events are sent under the Subscription event names.
        /// </summary>
        public class Galrotro
        {

            public static void SendEnterGalrotro()
            {
                // Sent as "subscription_galrotro_enter". The back event maps to
                // Subscription_Galrotro_exit.
                SendEvent(Events.Name.Subscription_Galrotro_enter, new Dictionary<string, object>());
            }

            public static void SendBackGalrotro()
            {
                SendEvent(Events.Name.Subscription_Galrotro_exit, new Dictionary<string, object>());
            }

            public static void SendPurchaseOption(string source, string feature, string buyOptionID, string game, string product_store_id, string partner, string platform)
            {
                // Arguments are forwarded in the same positions, so this yields a
                // Subscription_Purchase_Click event with identical keys.
                Subscription.SendSubscriptionPurchaseClick(source, feature, buyOptionID, game, product_store_id,partner,platform);
            }

            public static void SendParentalControl(string source, string feature, string buyOptionID, string game, string success, string product_store_id, string partner, string platform)
            {
                // Forwards to the Subscription Parental_Control variant, whose success value is a
                // string.
                Subscription.SendSubscriptionParentalControl(source, feature, buyOptionID, game, success, product_store_id,partner,platform);
            }

            public static void SendSubscriptionPurchaseOK(string source, string feature, string buyOptionID, string game, string priceTotal, string marketCurrencyCode, string marketTitle, string partner, string platform, string paymentScreen)
            {
                // Forwards to the Subscription purchase-OK event with the same argument order.
                Subscription.SendSubscriptionPurchaseOK(source, feature, buyOptionID, game, priceTotal, marketCurrencyCode, marketTitle,partner,platform, paymentScreen);
            }

            /// <summary>
            /// Sends Galrotro_Cancel_Sent with no keys.
            /// </summary>
            public static void SendGalrotroManagementClick()
            {
                SendEvent(Events.Name.Galrotro_Cancel_Sent, new Dictionary<string, object>());
            }

            public static void SendGalrotroCancelResult(bool success)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // Success is boxed as a bool under "success".
                dict.Add(Events.Parameter.Success.ToString().ToLower(), success);

                SendEvent(Events.Name.Galrotro_Cancel_Result, dict);
            }

            public static void SendGalrotroCancelExit()
            {
                // Sent as "galrotro_cancel_exit" with only global parameters.
                SendEvent(Events.Name.Galrotro_Cancel_Exit, new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// History screen events. Source is taken from the History context rather than from an
        /// argument.
        /// </summary>
        public class History
        {
            public static void SendHistoryEnter()
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // Enter and exit each read the History context at their own call time. If it
                // changes in between, the two events report different sources.
                dict.Add(Events.Parameter.Source.ToString().ToLower(), GetContextParam(Context.History, Parameter.Source));

                SendEvent(Events.Name.History_Enter, dict);
            }

            public static void SendHistoryExit()
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Source.ToString().ToLower(), GetContextParam(Context.History, Parameter.Source));

                SendEvent(Events.Name.History_Exit, dict);
            }
        }

        /// <summary>
        /// Tutorial events.
        /// </summary>
        public class Tutorial
        {
            public static void SendTutorialEnter()
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // Reads the Source stored under Context.History, the same slot the History events
                // use.
                dict.Add(Events.Parameter.Source.ToString().ToLower(), GetContextParam(Context.History, Parameter.Source));

                SendEvent(Events.Name.Tutorial_Enter, dict);
            }

            public static void SendTutorialExit(string activity, string duration, bool completed)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add(Events.Parameter.Activity.ToString().ToLower(), activity);
                dict.Add(Events.Parameter.Duration.ToString().ToLower(), duration);
                // Completed is boxed as a bool alongside the activity and the duration string.
                dict.Add(Events.Parameter.Completed.ToString().ToLower(), completed);

                SendEvent(Events.Name.Tutorial_Exit, dict);
            }
        }

        /// <summary>
        /// Deeplink events.
        /// </summary>
        public class Deeplink
        {
            public static void DeeplinkOpen(string pushID, string deeplinkID)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                // Same push and deeplink keys as Startup.SendAppOpen, without "source".
                dict.Add(Events.Parameter.Push_ID.ToString().ToLower(), pushID);
                dict.Add(Events.Parameter.Deeplink_ID.ToString().ToLower(), deeplinkID);
                
                SendEvent(Events.Name.Deeplink_Open, dict);
            }
        }

        /// <summary>
        /// New-content screen events.
        /// </summary>
        public class NewContent
        {
            public static void SendNewContentEnter()
            {
                // Sent as "newcontent_enter" with only global parameters.
                SendEvent(Events.Name.NewContent_Enter, new Dictionary<string, object>());
            }

        }
    }
}
