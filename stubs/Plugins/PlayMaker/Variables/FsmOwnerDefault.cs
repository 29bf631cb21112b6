// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmOwnerDefault (the PlayMaker plug-in is not available here).
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	/// <summary>An action's target object: the FSM's own object (the default) or a given one.</summary>
	[Serializable]
	public class FsmOwnerDefault
	{
		[SerializeField] OwnerDefaultOption ownerOption = OwnerDefaultOption.UseOwner;
		[SerializeField] FsmGameObject gameObject = new FsmGameObject();

		public OwnerDefaultOption OwnerOption
		{
			get { return ownerOption; }
			set { ownerOption = value; }
		}

		public FsmGameObject GameObject
		{
			get { return gameObject; }
			set { gameObject = value; }
		}
	}
}
