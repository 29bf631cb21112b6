// Stand-in for PlayMaker's HutongGames.PlayMaker.FsmVariables (the PlayMaker plug-in is not available here).
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	/// <summary>An FSM's named variables. Asking for a variable that does not exist yet creates and keeps it.</summary>
	public class FsmVariables
	{
		readonly Dictionary<string, NamedVariable> m_variables = new Dictionary<string, NamedVariable>();

		public FsmArray GetFsmArray(string name)
		{
			return Get<FsmArray>(name);
		}

		T Get<T>(string name) where T : NamedVariable, new()
		{
			NamedVariable v;
			if (name != null && m_variables.TryGetValue(name, out v) && v is T)
				return (T)v;
			T created = new T();
			created.Name = name;
			created.UseVariable = true;
			if (name != null)
				m_variables[name] = created;
			return created;
		}
	}
}
