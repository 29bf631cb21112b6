// Stand-in for Unity's UnityEngine.AsyncOperation (engine not available here).
// A background job (scene load, bundle load...) that a coroutine can wait on; the engine loop finishes it.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal volatile bool m_isDone;
		internal float m_progress;
		bool m_allowSceneActivation = true;

		public bool isDone
		{
			get { return m_isDone; }
		}

		public bool allowSceneActivation
		{
			get { return m_allowSceneActivation; }
			set { m_allowSceneActivation = value; }
		}

		internal void Complete()
		{
			if (m_isDone)
				return;
			m_progress = 1f;
			m_isDone = true;
		}
	}
}
