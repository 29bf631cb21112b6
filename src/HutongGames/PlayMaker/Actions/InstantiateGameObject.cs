/*
 * Loads a GameObject prefab by path through ResourcesMgr on state entry, instantiates a copy,
 * stores the copy in storeObject when that field is set, then finishes.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [TooltipAttribute("Load a Game Object from Asset Bundles")]
    [ActionCategoryAttribute("Asset Bundles")]
	public class InstantiateGameObject : FsmStateAction
	{
        public FsmString objectPath;
        [UIHint(UIHint.Variable)]
        public FsmGameObject storeObject;

        public override void OnEnter()
        {
            UnityEngine.GameObject obj = ResourcesMgr.instance.LoadFromResources<GameObject>(objectPath.Value);

            // Without a target variable the copy is still created, just not stored.
            if (storeObject != null)
            {
                storeObject.Value = GameObject.Instantiate(obj) as GameObject;
            }
            else
            {
                GameObject.Instantiate(obj);
            }
            Finish();
        }
    }
}
