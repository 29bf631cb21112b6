// Part of the Unity engine stand-in (engine not available here): calls script methods by name
// (Awake, Update, SendMessage targets, Invoke targets...), private ones included, as Unity does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messenger
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_noArg = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// All instance methods with this name, most derived first (one per signature).
		public static MethodInfo[] Methods(Type type, string name)
		{
			lock (s_cache)
			{
				Dictionary<string, MethodInfo[]> byName;
				if (!s_cache.TryGetValue(type, out byName))
				{
					byName = new Dictionary<string, MethodInfo[]>();
					s_cache[type] = byName;
				}
				MethodInfo[] result;
				if (byName.TryGetValue(name, out result))
					return result;
				List<MethodInfo> list = new List<MethodInfo>();
				HashSet<string> seen = new HashSet<string>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(Flags))
					{
						if (m.Name != name || m.IsGenericMethodDefinition)
							continue;
						string sig = Signature(m);
						if (seen.Add(sig))
							list.Add(m);
					}
				}
				result = list.ToArray();
				byName[name] = result;
				return result;
			}
		}

		static string Signature(MethodInfo m)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (ParameterInfo p in m.GetParameters())
				sb.Append(p.ParameterType.FullName).Append(',');
			return sb.ToString();
		}

		// The method to call with no argument (or with one optional / default argument).
		public static MethodInfo NoArg(Type type, string name)
		{
			lock (s_noArg)
			{
				Dictionary<string, MethodInfo> byName;
				if (!s_noArg.TryGetValue(type, out byName))
				{
					byName = new Dictionary<string, MethodInfo>();
					s_noArg[type] = byName;
				}
				MethodInfo found;
				if (byName.TryGetValue(name, out found))
					return found;
				foreach (MethodInfo m in Methods(type, name))
					if (m.GetParameters().Length == 0)
					{
						found = m;
						break;
					}
				byName[name] = found;
				return found;
			}
		}

		// Picks the overload for a SendMessage-style call with an optional value; returns false when none fits.
		public static bool TryPick(Type type, string name, object value, out MethodInfo method, out object[] args)
		{
			method = null;
			args = null;
			MethodInfo[] ms = Methods(type, name);
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(value)))
				{
					method = m;
					args = new object[] { value };
					return true;
				}
			}
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					method = m;
					args = new object[0];
					return true;
				}
			}
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1)
				{
					object v = value;
					if (v == null && ps[0].ParameterType.IsValueType)
						v = Activator.CreateInstance(ps[0].ParameterType);
					else if (v != null)
					{
						try { v = Convert.ChangeType(v, ps[0].ParameterType); }
						catch (Exception) { continue; }
					}
					method = m;
					args = new object[] { v };
					return true;
				}
			}
			return false;
		}

		// Runs a method; an exception inside it is logged (as Unity does) and swallowed. Returns the method's result.
		public static object Invoke(object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target as Object);
				return null;
			}
		}

		// SendMessage to every script on one object; true when some script had the method.
		public static bool SendToObject(GameObject go, string methodName, object value)
		{
			if (go == null || !go.activeInHierarchy)
				return false;
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				if (c.m_destroyed || c is Transform)
					continue;
				MethodInfo m;
				object[] args;
				if (!TryPick(c.GetType(), methodName, value, out m, out args))
					continue;
				received = true;
				object result = Invoke(c, m, args);
				System.Collections.IEnumerator routine = result as System.Collections.IEnumerator;
				MonoBehaviour mb = c as MonoBehaviour;
				if (routine != null && mb != null)
					mb.StartCoroutine(routine);
			}
			return received;
		}
	}
}
