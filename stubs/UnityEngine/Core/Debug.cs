// Stand-in for Unity's UnityEngine.Debug (engine not available here).
// Writes log lines to the console (and keeps them for EngineLoop.LogEntries).
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		static readonly object s_lock = new object();

		internal static void Write(string level, string message)
		{
			lock (s_lock)
			{
				EngineLoop.AddLogEntry(level, message);
				if (!EngineLoop.EchoLog)
					return;
				if (level == "Log")
					Console.WriteLine(message);
				else
					Console.WriteLine("[" + level + "] " + message);
			}
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Write("Log", Text(message));
		}

		/// <summary>
		/// The context object is ignored in this stub, here and in the other overloads that take
		/// one; Unity uses it to highlight that object when the log line is selected in the
		/// Console.
		/// </summary>
		public static void Log(object message, Object context)
		{
			Write("Log", Text(message));
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write("Log", string.Format(format, args));
		}

		public static void LogFormat(Object context, string format, params object[] args)
		{
			Write("Log", string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Write("Warning", Text(message));
		}

		public static void LogWarning(object message, Object context)
		{
			Write("Warning", Text(message));
		}

		public static void LogError(object message)
		{
			Write("Error", Text(message));
		}

		public static void LogError(object message, Object context)
		{
			Write("Error", Text(message));
		}

		public static void LogException(Exception exception)
		{
			Write("Exception", exception == null ? "Null" : exception.ToString());
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}
	}
}
