// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmEvent (the PlayMaker plug-in is not available here).
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// A named event. Every event a transition or a sent event names is registered, so FindEvent
	/// finds it; FindEvent gives null for a name nothing has used.
	/// </summary>
	public class FsmEvent
	{
		public const string FinishedName = "FINISHED";

		static readonly Dictionary<string, FsmEvent> s_events = new Dictionary<string, FsmEvent>();

		FsmEvent(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public static FsmEvent FindEvent(string eventName)
		{
			if (eventName == null)
				return null;
			FsmEvent e;
			lock (s_events)
				return s_events.TryGetValue(eventName, out e) ? e : null;
		}

		/// <summary>The event with this name, registered now if new.</summary>
		public static FsmEvent GetFsmEvent(string eventName)
		{
			if (eventName == null)
				return null;
			lock (s_events)
			{
				FsmEvent e;
				if (!s_events.TryGetValue(eventName, out e))
				{
					e = new FsmEvent(eventName);
					s_events.Add(eventName, e);
				}
				return e;
			}
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
