// Stand-in for Unity's UnityEngine.Coroutine (engine not available here).
// A running routine and what it waits for; stepped by EngineCore each frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { None, NextFrame, Seconds, FixedUpdate, EndOfFrame, OtherCoroutine, Async }

		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_root;
		internal readonly string m_methodName;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		internal Wait m_wait;
		internal int m_yieldFrame;
		internal long m_yieldStage;
		internal double m_resumeAt;
		internal Coroutine m_waitFor;
		internal AsyncOperation m_waitAsync;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner;
			m_root = routine;
			m_methodName = methodName;
			m_stack.Push(routine);
		}
	}
}
