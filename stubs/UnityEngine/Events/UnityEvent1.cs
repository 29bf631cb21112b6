// Stand-in for Unity's UnityEngine.Events.UnityEvent<T0> (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>An event with one argument: persistent calls, then listeners added from code.</summary>
	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			m_Listeners.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			m_Listeners.Remove(call);
		}

		public override void RemoveAllListeners()
		{
			m_Listeners.Clear();
		}

		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			foreach (UnityAction<T0> a in m_Listeners.ToArray())
			{
				if (a != null) a(arg0);
			}
		}
	}
}
