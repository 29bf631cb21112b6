/*
 * Debug profile page. Refresh shows whether the current user is subscribed, the subscribe button
 * flips that flag on the in-memory user, and logout tears down the session and returns to
 * onboarding.
 */
using UnityEngine;

public class DebugProfile : MonoBehaviour {
   public GameObject ButtonSubscribed;
   public GameObject ButtonUnlockLessons;

   private User user;

   /// <summary>
   /// Reached through DebugPage's "Refresh" message when this page is shown.
   /// </summary>
   public void Refresh () {
      user = RalrezoManager.GetInstance ().user;

      var isSubscribed = false;
      var subscribedText = "There is no user";
      if (user != null) {
         isSubscribed = user.Subscribed;
         subscribedText = "User Subscribed: " + isSubscribed;
      }

      ButtonSubscribed.GetComponent<UnityEngine.UI.Text> ().text = subscribedText;
   }



   public void OnLogoutClick () {
      Logout ();
   }

   /// <summary>
   /// Signs out of Facebook, drops the API cookie, stops the session, wipes PlayerPrefs and audio,
   /// and destroys the home controller before loading the OnBoarding scene.
   /// </summary>
   private void Logout () {
      FBManager.Logout ();
      RalrezoAPI.getInstance ().deleteCookie ();
      RalrezoManager.GetInstance ().stopSession ();
      PlayerPrefs.DeleteAll ();
      Belsadex.Bravetor.Core.Audio.AudioEngine.StopAll ();
      UIMgr.GetInstance ().GetController<IHome> ().Destroy ();
      PlayerPrefs.DeleteKey ("APP_STATE");
      PlayerPrefs.DeleteKey ("APP_STATE_CHANGE_TS");
      UnityEngine.SceneManagement.SceneManager.LoadScene ("OnBoarding");
   }



   public void OnSubscribeClick () {
      user = RalrezoManager.GetInstance ().user;

      var subscribedText = "There is no user";
      if (user != null) {
         user.Subscribed = !user.Subscribed;
         subscribedText = "User Subscribed: " + user.Subscribed;
      }

      ButtonSubscribed.GetComponent<UnityEngine.UI.Text> ().text = subscribedText;
   }
}
