/*
 * Button hooks for the storage manager screen. Back calls the static Close, while delete-all and
 * dialog answers go to the controller instance.
 */
using UnityEngine;
using static Belsadex.Bravetor.Analytics.Events;
using Belsadex.Bravetor.Core.Audio;

public class DiskMgrActions : MonoBehaviour {
   [HideInInspector]
   public DiskMgrController controller;

   public void GO_BACK () {
      DiskMgrController.Close ();
   }

   public void DELETE_ALL_CONTENT () {
      controller.DeleteAllContent ();
   }

   public void CLOSE_DIALOG (bool result) {
      controller.CloseDialog (result);
   }
}
