/*
 * Debug overlay kept alive across scenes as a single instance, and created only when the static
 * showDebugMode flag is set before Awake. It shows the environment name. Its one debug button
 * toggles between Open and Close by swapping its single listener. ChangePage activates and
 * refreshes the child page whose DebugPage matches and hides the rest, and the last page is
 * remembered for the next Open.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMode : MonoBehaviour {
   public enum Page {
      Localization,
      Profile,
      App,
      Test

   }

   /// <summary>
   /// Must be true before this object's Awake runs; otherwise the object is destroyed immediately.
   /// </summary>
   public static bool showDebugMode;

   public static DebugMode instance;

   public Text environmentText;
   public Canvas debugParent;
   public Transform pagesParent;
   public Button debugButton;
   public Font debugFont;

   /// <summary>
   /// Starts on Profile, so the first Open shows that page.
   /// </summary>
   private Page page = Page.Profile;

   private void Awake () {
      if (showDebugMode) {
         if (instance == null) {
            instance = this;
            DontDestroyOnLoad (gameObject);
         } else {
            Destroy (gameObject);
         }
      } else {
         DestroyImmediate (gameObject);
         return;
      }

      switch (Config.GetEnvironmentMode ()) {
         case Config.EnvironmentMode.Production:
            environmentText.text = "Production";
            break;
         case Config.EnvironmentMode.PreProduction:
            environmentText.text = "PreProduction";
            break;
         case Config.EnvironmentMode.Development:
            environmentText.text = "Dev";
            break;
         case Config.EnvironmentMode.Local:
            environmentText.text = "Local";
            break;
      }

      debugButton.onClick.RemoveAllListeners ();
      debugButton.onClick.AddListener (() => {
         Open ();
      });
   }

   public void Open () {
      debugParent.enabled = true;
      debugButton.onClick.RemoveAllListeners ();
      debugButton.onClick.AddListener (() => {
         Close ();
      });

      ChangePage (page);
   }



   public void Close () {
      debugParent.enabled = false;
      debugButton.onClick.RemoveAllListeners ();
      debugButton.onClick.AddListener (() => {
         Open ();
      });
   }

   public void ChangePage (Page pageName) {
      page = pageName;

      // Every child of pagesParent needs a DebugPage component for this loop.
      for (int i = 0; i < pagesParent.childCount; i++) {
         var debugPage = pagesParent.GetChild (i).GetComponent<DebugPage> ();
         if (debugPage.page == page) {
            debugPage.gameObject.SetActive (true);
            debugPage.RefreshComponent ();
         } else {
            debugPage.gameObject.SetActive (false);
         }
      }
   }
}
