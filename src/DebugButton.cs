/*
 * Turns a button into a page tab for the debug menu. On Awake it replaces every Inspector listener
 * with one that asks the DebugMode singleton to show this button's page.
 */
using UnityEngine;

public class DebugButton : MonoBehaviour {
   public DebugMode.Page page;
   UnityEngine.UI.Button button;

   private void Awake () {
      button = GetComponent<UnityEngine.UI.Button> ();

      button.onClick.RemoveAllListeners ();
      button.onClick.AddListener (() => {
         OnChangePageClick ();
      });
   }

   public void OnChangePageClick () {
      DebugMode.instance.ChangePage (page);
   }
}
