// Stand-in for Unity's UnityEngine.Networking.UnityWebRequestAsyncOperation (engine not available here).
// What SendWebRequest returns; a coroutine that yields it resumes once the request is done.
namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		readonly UnityWebRequest m_request;

		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			m_request = request;
		}

		public UnityWebRequest webRequest
		{
			get { return m_request; }
		}
	}
}
