// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest (engine not available here).
// src only imports the namespace (DownloadableObject.cs, ActivityWithBundle.cs); this holds the plain GET
// that a coroutine can wait on. The fetch runs in the background through .NET (http(s) with HttpClient,
// file:// or a plain path from disk), like WWW; the engine loop paces frames on the wall clock meanwhile.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient s_http = new HttpClient();

		readonly string m_url;
		readonly DownloadHandler m_downloadHandler = new DownloadHandler();
		UnityWebRequestAsyncOperation m_op;
		volatile bool m_done;
		string m_error;
		long m_responseCode;

		UnityWebRequest(string url)
		{
			m_url = url;
		}

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri);
		}

		public string url
		{
			get { return m_url; }
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (m_op != null)
				throw new InvalidOperationException("UnityWebRequest has already been sent");
			m_op = new UnityWebRequestAsyncOperation(this);
			EngineLoop.BackgroundWorkStarted();
			Task.Run(() => Fetch());
			return m_op;
		}

		void Fetch()
		{
			try
			{
				Uri uri;
				if (Uri.TryCreate(m_url, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
				{
					using (HttpResponseMessage resp = s_http.GetAsync(uri).GetAwaiter().GetResult())
					{
						m_responseCode = (long)resp.StatusCode;
						m_downloadHandler.m_data = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
						if (m_responseCode >= 400)
							m_error = "HTTP/1.1 " + m_responseCode + " " + resp.ReasonPhrase;
					}
				}
				else
				{
					string path = m_url;
					if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
						path = Uri.UnescapeDataString(path.Substring("file://".Length));
					if (File.Exists(path))
						m_downloadHandler.m_data = File.ReadAllBytes(path);
					else
						m_error = "Cannot connect to destination host";
				}
			}
			catch (Exception e)
			{
				m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			finally
			{
				m_done = true;
				m_op.Complete();
				EngineLoop.BackgroundWorkFinished();
			}
		}

		public bool isDone
		{
			get { return m_done; }
		}

		// Null while running and on success; the failure's message otherwise.
		public string error
		{
			get { return m_done ? m_error : null; }
		}

		// The HTTP status code; 0 for a file or when no answer came.
		public long responseCode
		{
			get { return m_responseCode; }
		}

		public DownloadHandler downloadHandler
		{
			get { return m_downloadHandler; }
		}

		public void Dispose()
		{
			m_downloadHandler.m_data = null;
		}
	}
}
