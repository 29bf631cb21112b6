// Stand-in for PlayMaker's built-in "Trigger 2d Event" action (the PlayMaker plug-in is not available here).
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// While the state is active, a collider with the given tag (any, when empty) entering the target
	/// object's 2D trigger is stored in storeCollider (its object) and sends sendEvent. It listens through
	/// a PlayMakerTrigger2D on the target and never finishes on its own.
	/// </summary>
	[ActionCategory(ActionCategory.Physics2D)]
	public class Trigger2dEvent : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		public Trigger2DType trigger;
		[UIHint(UIHint.Tag)]
		public FsmString collideTag;
		public FsmEvent sendEvent;
		[UIHint(UIHint.Variable)]
		public FsmGameObject storeCollider;

		PlayMakerTrigger2D proxy;

		public override void Reset()
		{
			gameObject = null;
			trigger = Trigger2DType.OnTriggerEnter2D;
			collideTag = "";
			sendEvent = null;
			storeCollider = null;
		}

		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
				return;
			proxy = go.GetComponent<PlayMakerTrigger2D>();
			if (proxy == null)
				proxy = go.AddComponent<PlayMakerTrigger2D>();
			proxy.AddEnterListener(Entered);
		}

		public override void OnExit()
		{
			if (proxy != null)
				proxy.RemoveEnterListener(Entered);
			proxy = null;
		}

		void Entered(Collider2D other)
		{
			if (!string.IsNullOrEmpty(collideTag.Value) && !other.gameObject.CompareTag(collideTag.Value))
				return;
			storeCollider.Value = other.gameObject;
			Fsm.Event(sendEvent);
		}
	}
}
