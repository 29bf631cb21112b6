/*
 * Tags a debug page with its Page value and, on refresh, sends a "Refresh" message to the linked
 * object, which need not handle it.
 */
using UnityEngine;

public class DebugPage : MonoBehaviour {
   public DebugMode.Page page;
   public GameObject component;

   public void RefreshComponent () {
      if (component != null) {
         component.SendMessage ("Refresh", SendMessageOptions.DontRequireReceiver);
      }
   }
}
