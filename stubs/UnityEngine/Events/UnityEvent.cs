// Stand-in for Unity's UnityEngine.Events.UnityEvent (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>An event with no argument: persistent calls, then listeners added from code.</summary>
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> m_Listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			m_Listeners.Add(call);
		}

		public override void RemoveAllListeners()
		{
			m_Listeners.Clear();
		}

		public void Invoke()
		{
			InvokePersistent(new object[0]);
			foreach (UnityAction a in m_Listeners.ToArray())
			{
				if (a != null) a();
			}
		}
	}
}
