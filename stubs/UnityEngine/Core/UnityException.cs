// Stand-in for Unity's UnityEngine.UnityException (engine not available here).
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}
