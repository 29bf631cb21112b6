// Stand-in for Unity's UnityEngine.MonoBehaviour (engine not available here).
// Base of scripts: Invoke timers and coroutines, run by the engine loop (EngineLoop / EngineCore).
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// ---------------- Invoke ----------------

		public void Invoke(string methodName, float time)
		{
			EngineCore.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			if (repeatRate <= 0.00001f && repeatRate != 0f)
				throw new UnityException("Invoke repeat rate has to be larger than 0.00001F");
			EngineCore.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			EngineCore.CancelInvoke(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			EngineCore.CancelInvoke(this, methodName);
		}

		public bool IsInvoking()
		{
			return EngineCore.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return EngineCore.IsInvoking(this, methodName);
		}

		// ---------------- Coroutines ----------------

		// Runs the routine at once up to its first yield; the engine loop resumes it afterwards.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			return EngineCore.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = EngineCore.CallForEnumerator(this, methodName, value);
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return EngineCore.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			EngineCore.StopCoroutines(this, null, routine, null);
		}

		public void StopCoroutine(Coroutine routine)
		{
			EngineCore.StopCoroutines(this, routine, null, null);
		}

		public void StopCoroutine(string methodName)
		{
			EngineCore.StopCoroutines(this, null, null, methodName);
		}

		public void StopAllCoroutines()
		{
			EngineCore.StopAllCoroutines(this);
		}
	}
}
