/*
 * Inspector references for the storage manager screen: item prefab, empty state, delete-all button
 * and scroll notifier. Serializable groups hold the games, videos and playlists sections and the
 * confirmation dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DiskMgrComponents : MonoBehaviour {
   public GameObject itemPrefab;
   public GameObject noItems;
   public GameObject deleteAllButton;
   public ScrollNotifyVisible scrollNotifyVisible;

   public ItemCategories itemCategories;

   [Serializable]
   public struct ItemCategories {
      public ItemCategory games;
      public ItemCategory videos;
      public ItemCategory playlists;

      [Serializable]
      public struct ItemCategory {
         public GameObject container;
         public Transform list;

         /// <summary>
         /// Rows in this category; each section has its own container and list parent.
         /// </summary>
         public List<DiskItemController> items;
      }
   }

   public DeleteDialog dialog;

   [Serializable]
   public struct DeleteDialog {
      public GameObject go;
      public CanvasGroup canvasGroup;
      public UnityEngine.UI.Image iconForDelete;
      public UnityEngine.UI.Image iconForCancel;

      /// <summary>
      /// One case object per dialog variant, with separate icons for delete and cancel.
      /// </summary>
      public GameObject caseDeleteItem;
      public GameObject caseCancelItem;
      public GameObject caseDeleteAll;
   }
}
