// Stand-in for Unity's UnityEngine.Events.UnityEventBase (engine not available here).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	/// <summary>
	/// Common part of UnityEvent and its generic forms: the "persistent" calls that an
	/// inspector (here: a prefab file or a test) wires to a target object's method by name,
	/// and the runtime listeners added from code. Invoke calls persistent calls first, then
	/// runtime listeners, in the order they were added.
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		sealed class PersistentCall
		{
			public Object target;
			public string methodName;
			public bool hasArgument;
			public object argument;
		}

		readonly List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		/// <summary>Wires the event to target.methodName(); the dynamic argument (if any) is passed when the method takes one.</summary>
		public void AddPersistentListener(Object target, string methodName)
		{
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		}

		/// <summary>Wires the event to target.methodName(argument) with a fixed argument.</summary>
		public void AddPersistentListener(Object target, string methodName, object argument)
		{
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, hasArgument = true, argument = argument });
		}

		/// <summary>Removes the listeners added from code; persistent ones stay, as in Unity.</summary>
		public abstract void RemoveAllListeners();

		protected void InvokePersistent(object[] dynamicArgs)
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				object target = call.target;
				if (ReferenceEquals(target, null) || !(call.target != null) || string.IsNullOrEmpty(call.methodName))
					continue;
				Type type = target.GetType();
				MethodInfo method = null;
				object[] args = null;
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
				for (Type t = type; t != null && method == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
					{
						if (m.Name != call.methodName) continue;
						ParameterInfo[] ps = m.GetParameters();
						if (call.hasArgument)
						{
							if (ps.Length == 1 && Fits(ps[0].ParameterType, call.argument))
							{
								method = m;
								args = new object[] { Convert(ps[0].ParameterType, call.argument) };
								break;
							}
						}
						else if (ps.Length == dynamicArgs.Length && FitsAll(ps, dynamicArgs))
						{
							method = m;
							args = dynamicArgs;
							break;
						}
						else if (ps.Length == 0 && method == null)
						{
							method = m;
							args = new object[0];
						}
					}
				}
				if (method == null)
				{
					Debug.LogError("UnityEvent: method " + call.methodName + " not found on " + type.Name);
					continue;
				}
				try
				{
					method.Invoke(method.IsStatic ? null : target, args);
				}
				catch (TargetInvocationException e)
				{
					// Surface the listener's own exception, as a direct call would.
					ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
				}
			}
		}

		static bool FitsAll(ParameterInfo[] ps, object[] values)
		{
			for (int i = 0; i < ps.Length; i++)
			{
				if (!Fits(ps[i].ParameterType, values[i])) return false;
			}
			return true;
		}

		static bool Fits(Type type, object value)
		{
			if (value == null) return !type.IsValueType;
			if (type.IsInstanceOfType(value)) return true;
			if (type.IsEnum && value is IConvertible) return true;
			if (IsNumeric(type) && value is IConvertible) return true;
			return false;
		}

		static bool IsNumeric(Type t)
		{
			return t == typeof(int) || t == typeof(float) || t == typeof(double) || t == typeof(long) || t == typeof(bool);
		}

		static object Convert(Type type, object value)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return Enum.ToObject(type, System.Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture));
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
