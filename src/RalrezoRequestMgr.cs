/*
 * Collects finished callbacks from any thread in a locked queue and runs them in arrival order
 * whenever CheckRequests is called.
 */
using System.Collections.Generic;

public class RalrezoRequestMgr
{
	Queue<IBaseCallback> m_callbacksQueue;

	public RalrezoRequestMgr()
	{
		m_callbacksQueue = new Queue<IBaseCallback>();
	}

	public void AddCallback( IBaseCallback cb )
	{
		lock( m_callbacksQueue )
		{
			m_callbacksQueue.Enqueue( cb );
		}
	}
	
	public void CheckRequests()
	{
		lock( m_callbacksQueue )
		{
			// Callbacks run while the lock is held, so other threads wait until the queue is
			// drained.
			while( m_callbacksQueue.Count > 0 )
			{
				IBaseCallback request = m_callbacksQueue.Dequeue();

				if( request == null )
					continue;

				request.FinishCallback();
			}
		}
	}

}
