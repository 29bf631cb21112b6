/*
 * Debug tools for localization: reload the language file from the server, optionally under a typed
 * ISO code, and re-localize every UILocalization in memory; or overlay each visible localized text
 * with its key. A downloading flag stops a second reload from starting while one coroutine runs,
 * and the overlays are tracked so they can be destroyed later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DebugLocalization : MonoBehaviour {
   public UnityEngine.UI.InputField isoCodeInput;

   private bool downloading;

   private bool localizationDownloaded;

   private List<GameObject> labels = new List<GameObject> ();

   public void OnRefreshLanguageClick () {
      if (downloading) {
         return;
      }

      StartCoroutine (RefreshLanguage ());
   }

   public void OnChangeLanguageClick () {
      if (downloading) {
         return;
      }

      // The typed code replaces the device ISO code before the reload, so the file fetched is for
      // that language.
      Localization.deviceISOCode = isoCodeInput.text;

      StartCoroutine (RefreshLanguage ());
   }

   public void OnDrawLabelsClick () {
      ClearLabels ();
      DrawLabels ();
   }

   public void OnClearLabelsClick () {
      ClearLabels ();
   }

   private IEnumerator RefreshLanguage () {
      downloading = true;

      // Reload Localization file from Server
      LocalizationJSONReader.getInstance ().Start (this);
      LocalizationJSONReader.getInstance ().reloadFile (result => {
         localizationDownloaded = result;
      });

      // The loop ends only after the reader's callback has passed true; the flag is then reset so
      // the next reload waits again.
      while (!localizationDownloaded) {
         yield return 0;
      }
      LocalizationJSONReader.getInstance ().Stop ();
      localizationDownloaded = false;

      // Localize all pages
      var localizationComponents = Resources.FindObjectsOfTypeAll<UILocalization> ();
      for (var i = 0; i < localizationComponents.Length; i++) {
         localizationComponents [i].Refresh ();
      }

      downloading = false;
   }

   private void DrawLabels () {
      var localizationObjects = Resources.FindObjectsOfTypeAll<UILocalization> ();

      for (var i = 0; i < localizationObjects.Length; i++) {
         var localizationText = localizationObjects [i].GetComponent<UnityEngine.UI.Text> ();

         // Only active objects that carry a Text get a label; all others are skipped.
         if (localizationObjects [i].gameObject.activeInHierarchy && localizationText != null) {
            var newObject = Instantiate (localizationObjects [i].gameObject);
            newObject.transform.SetParent (localizationObjects [i].transform, false);
            // The label sits 10 units below its source, for example a source at (100, 500) gives a
            // label at (100, 490).
            newObject.transform.position = new Vector2 (localizationObjects [i].transform.position.x, localizationObjects [i].transform.position.y - 10.0f);
            // Removing the copied UILocalization keeps the clone's key text from being replaced by
            // the translation on a later refresh.
            Destroy (newObject.GetComponent<UILocalization> ());

            var newObjectText = newObject.GetComponent<UnityEngine.UI.Text> ();
            newObjectText.horizontalOverflow = HorizontalWrapMode.Wrap;
            newObjectText.resizeTextForBestFit = true;
            newObjectText.resizeTextMaxSize = 20;
            newObjectText.color = Color.black;
            newObjectText.text = localizationObjects [i].key;
            newObjectText.font = DebugMode.instance.debugFont;

            labels.Add (newObject);
         }
      }
   }

   private void ClearLabels () {
      for (var i = 0; i < labels.Count; i++) {
         Destroy (labels [i].gameObject);
      }
      labels.Clear ();
   }
}
