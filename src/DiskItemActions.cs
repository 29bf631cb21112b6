/*
 * Button hook that forwards a delete tap to the item's controller, which DiskItemController
 * assigns on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiskItemActions : MonoBehaviour {
   [HideInInspector]
   public DiskItemController controller;

   public void DELETE_ITEM () {
      controller.DeleteItem ();
   }



}
