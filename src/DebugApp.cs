/*
 * Handlers for debug buttons. They can wipe all PlayerPrefs, open the Reporter console if one
 * exists, or recursively delete the Downloads folder under the persistent data path. After
 * deleting downloads, the home UI is refreshed so it stops listing removed content.
 */
using System.IO;
using UnityEngine;

public class DebugApp : MonoBehaviour {
   public void OnDeletePlayerData () {
      PlayerPrefs.DeleteAll ();
   }

   public void OnShowConsole () {
      if (Reporter.instance != null) {
         Reporter.instance.doShow ();
      }
   }

   public void OnDeleteDownloads () {
      string downloadsPath = Path.Combine (AppController.GetPersistentDataPath (), "Downloads");
      if (Directory.Exists (downloadsPath)) {
         Directory.Delete (downloadsPath, true);
      }

      UIMgr.GetInstance ().GetController<IHome> ().RefreshUI ();
      DebugSystem.Log ("downloads deleted");
   }
}
