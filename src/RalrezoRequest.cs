/*
 * Sends one HTTP request through the asynchronous HttpWebRequest methods and reports the outcome
 * back through IBaseCallback. The constructor starts Run at once. When there is a body,
 * StartWebRequest writes it and then asks for the response; otherwise Run asks for the response
 * directly. FinishWebRequest records the headers, the body and Success, and replaces the helper's
 * shared cookies. It then passes this object to RalrezoManager.RunOnMainThread, after which
 * FinishCallback hands the stored text to the success or fail delegate. Each asynchronous step
 * gets a _Timeout wait whose expiry aborts the request, and a timed-out attempt may be retried.
 */
using UnityEngine;
using System;
using System.Net;
using System.Threading;
using System.Text;
using System.IO;


public class RalrezoRequest : IBaseCallback
{
	private const int TIMEOUT = 10;
    /// <summary>
    /// Milliseconds, used both as HttpWebRequest.Timeout and as the wait on each asynchronous step
    /// before TimeoutCallback aborts.
    /// </summary>
    private const int _Timeout = 5000;
	/// <summary>
	/// Written on a pool thread by StartWebRequest and FinishWebRequest, then read by
	/// FinishCallback to choose between the success and fail delegates.
	/// </summary>
	public bool Success=false;

	RalrezoAPI m_pHelper=null;

	//Url
	string m_sUrl;
	//Method
	string m_sMethod;
	//Data
	JSON m_json;

	//Final callback
	onResultRequest m_finalCB;
	//headers callback
	onResultRequest m_headersCB;
	//Sucess Callback
	onResultDelegate m_sucessCB;
	//Fail Callback
	onResultDelegate m_failCB;

	//Try
	int m_currentTry;
	/// <summary>
	/// Both flags are fixed per URL in the constructor: they stop the shared helper cookies from
	/// being sent, or from being overwritten by this response.
	/// </summary>
	bool m_bIgnoreSendCookies;
	bool m_bIgnoreReceivedCookies;

	/// <summary>
	/// Set by TimeoutCallback and cleared at the start of every Run, so a retry starts with the
	/// flag clear.
	/// </summary>
	private bool m_bTimeout;

	// Response from server
	string m_responseFromServer;
	/// <summary>
	/// Header names and values plus "url", as serialized JSON; a HEAD request with a headers
	/// callback receives this instead of the body.
	/// </summary>
	string m_headersResponse;

	/// <summary>
	/// totalTries counts retries after the first attempt, and a retry only follows a timeout. For
	/// example, the default 3 counts down 3→2→1→0, which allows up to four attempts.
	/// </summary>
	public RalrezoRequest( RalrezoAPI a_helper, string url, JSON data, onResultRequest finalCB, onResultDelegate successCB, onResultDelegate failCB, string method = "POST", int totalTries = 3, onResultRequest headersCB = null)
	{
		m_sUrl = url;
		m_json = data;
		m_finalCB = finalCB;

		m_headersCB = headersCB;
		m_sucessCB = successCB;
		m_failCB = failCB;
		m_sMethod = method;
		m_currentTry = totalTries;

		m_pHelper = a_helper;

		m_bIgnoreReceivedCookies = RalrezoAPI.ShouldIgnoreReceivedCookie(url) ;
		m_bIgnoreSendCookies = RalrezoAPI.ShouldIgnoreSendCookie(url) ;

		Run();
	}

	#region IBaseCallback implementation
	/// <summary>
	/// A HEAD request with a headers callback gets m_headersResponse and headersCB; every other
	/// request gets the body and finalCB.
	/// </summary>
	public void FinishCallback ()
	{
		if( Success )
		{
			if(m_sucessCB != null )
			{	
				if(m_sMethod == "HEAD" && m_headersCB != null)
				{
					m_sucessCB(m_headersResponse, m_headersCB);
				}
				else
				{					
					m_sucessCB(m_responseFromServer, m_finalCB);
				}	
			}
		}
		else
		{
			if(m_failCB != null )
			{
				JSON error = null;
				if(string.IsNullOrEmpty(m_responseFromServer))
				{
					// An empty body becomes "{}" so that an error object can still be built and
					// tagged with url_from.
					m_responseFromServer = "{}";
				}

				try
				{
					// error is assigned before parsing, so it is null below only when the JSON
					// constructor itself throws.
					error = new JSON();
					error.serialized = m_responseFromServer;
					error["url_from"] = m_sUrl;
				}
				catch(Exception e)
				{
					Debug.LogError(e);
				}

				if(m_sMethod == "HEAD" && m_headersCB != null)
				{
				m_failCB( (error == null)? m_headersResponse : error.serialized, m_headersCB);
				}
				else
				{
					m_failCB( (error == null)? m_responseFromServer : error.serialized, m_finalCB);	
				}
			}
		}
	}
	#endregion

	public void Run()
	{
		m_bTimeout = false;

		// A malformed URL throws here, outside any try, and the exception goes to whoever called
		// Run.
		Uri targetUri = new Uri(m_sUrl);

		HttpWebRequest webRequest = (HttpWebRequest) HttpWebRequest.Create(targetUri);
		webRequest.Method = m_sMethod;
		// This container is new for each attempt; the helper's cookies are added to it below
		// unless sending them is ignored for this URL.
		webRequest.CookieContainer = new CookieContainer();
		
		
		if(this.m_pHelper != null && this.m_pHelper.COOKIES != null && !m_bIgnoreSendCookies )
		{
			try{
				webRequest.CookieContainer.Add(this.m_pHelper.COOKIES);	
			}catch(Exception e){
				// Logging is posted to the main thread because Run also executes on a pool thread
				// during a retry.
				RalrezoManager.RunOnMainThread(delegate {
					DebugSystem.LogError( "webRequest Add Cookies", "e => " + e.Message);
				});
			}
			
		}		

		webRequest.ContentType = "application/json";
		webRequest.Timeout = _Timeout;

		//_Data
		RalrezoRequestState reqState = new RalrezoRequestState();
		reqState.webRequest = webRequest;		

		// A body is sent only for a non-empty JSON object; for example, data that serializes to
		// "{}" goes straight to the response.
		if( m_json != null && m_json.fields.Keys.Count>0 && m_json.serialized!=string.Empty && m_json.serialized != "{}" )
		{
			reqState.data = Encoding.UTF8.GetBytes(m_json.serialized);
			// Uses the length of the UTF-8 bytes, not of the string, so multi-byte characters are
			// counted correctly.
			webRequest.ContentLength = reqState.data.Length;

			try
			{
				IAsyncResult result = (IAsyncResult) webRequest.BeginGetRequestStream(new AsyncCallback(StartWebRequest), reqState);
				// One-shot wait: if the request stream is not obtained within _Timeout,
				// TimeoutCallback aborts the request.
				ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, TimeoutCallback, webRequest, _Timeout, true);

			}catch(Exception e){
				// When starting the request throws, the error is only logged and nothing is posted
				// to RunOnMainThread.
				DebugSystem.Log("[RalrezoRequest_BeginGetRequest] error => "+e.Message);
			}
		}
		else
		{
			try
			{
				IAsyncResult result = (IAsyncResult) webRequest.BeginGetResponse(new AsyncCallback(FinishWebRequest), reqState);
				ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, TimeoutCallback, webRequest, _Timeout, true);
			}catch(Exception e){
				DebugSystem.Log("[RalrezoRequest_BeginGetResponse] error => "+e.Message);
			}
		}
	}

	private void StartWebRequest(IAsyncResult asyncResult)
	{
		RalrezoRequestState reqState = (RalrezoRequestState)(asyncResult.AsyncState);
		WebRequest webRequest = reqState.webRequest;

		Stream st = null;
		try
		{
			st = webRequest.EndGetRequestStream(asyncResult);
			st.Write(reqState.data, 0, reqState.data.Length);
			st.Close();	
		}
		catch( Exception e )
		{
			DebugSystem.Log("[RalrezoRequest_GetRequestStream] error => "+e.Message);
			// A failed body write is reported as a failure and marks the connection offline; the
			// method returns before any response is requested, and no retry happens.
			Success=false;
			RalrezoManager.RunOnMainThread( this );

			RalrezoManager.RunOnMainThread(delegate {
				NetworkMgr.GetInstance().SetInternetConnection( false );
			});

			return;
		}

		try
		{
			IAsyncResult result = (IAsyncResult) webRequest.BeginGetResponse(new AsyncCallback(FinishWebRequest), reqState);
			ThreadPool.RegisterWaitForSingleObject(result.AsyncWaitHandle, TimeoutCallback, webRequest, _Timeout, true);
		}
		catch(Exception e)
		{
			DebugSystem.Log("[RalrezoRequest_BeginGetResponse] error => "+e.Message);
		}
	}

	/// <summary>
	/// timedOut is false when the step finished in time. A real timeout sets the flag and aborts,
	/// which makes the pending End call throw a WebException that FinishWebRequest handles.
	/// </summary>
	private void TimeoutCallback(object state, bool timedOut)
	{
		if (timedOut)
		{
			m_bTimeout = true;
			
			HttpWebRequest request = state as HttpWebRequest;
			if (request != null)
			{
				request.Abort();
			}
		}
	}
		
	private void FinishWebRequest(IAsyncResult asyncResult)
	{
		RalrezoRequestState reqState = (RalrezoRequestState)(asyncResult.AsyncState);
		WebRequest webRequest = reqState.webRequest;
		StreamReader reader = null;

		Success = false;

		Stream responseStream = null;
		WebResponse webResponse = null;
				
		try
		{
			webResponse = webRequest.EndGetResponse(asyncResult);

			if (webResponse != null)
			{
				JSON headersJson = new JSON();
				foreach(string key in webResponse.Headers)
				{
					headersJson.fields.Add(key,webResponse.Headers[key]);
				}
				
				headersJson.fields.Add("url",m_sUrl);
				m_headersResponse = headersJson.serialized;
				
				responseStream = (Stream) webResponse.GetResponseStream();

				System.Net.CookieCollection cookies = ((HttpWebResponse)webResponse).Cookies;

				if(this.m_pHelper != null && cookies != null && cookies.Count > 0 && !m_bIgnoreReceivedCookies )
				{
					// Replaces the stored cookies completely with those from this response, unless
					// the response sets none or this URL is set to ignore received cookies.
					this.m_pHelper.COOKIES = cookies;
				}
				
				// Success can still be reset in finally if reading the body fails.
				Success = true;

				RalrezoManager.RunOnMainThread(delegate {
					NetworkMgr.GetInstance().SetInternetConnection( true );
				});
			}
			else
			{
				DebugSystem.LogError("HttpWebRequest response is NULL", null);
			}
		}
		catch (WebException ex)
		{	
			//Retry if timeout
			bool timeout = m_bTimeout;
			// Retries only when this request's own timeout fired and tries remain. It sleeps one
			// second on the pool thread, then starts a fresh attempt. The return skips the post at
			// the end, so only the final attempt calls back.
			if( timeout && m_currentTry != 0 )
			{
				Thread.Sleep(1000);
				m_currentTry--;
				Run();
				return;
			}
			
			if( ex!=null )
			{
				// HTTP error statuses arrive here with a response, and finally reads its body, so
				// the server's error text reaches the fail callback.
				WebResponse respFromEx = ex.Response as System.Net.HttpWebResponse;
				
				if (respFromEx != null)
				{
					responseStream = ex.Response.GetResponseStream ();
				}
				
				// .NET reports a refused connection as UnknownError with no response.
				if( timeout || ex.Status==WebExceptionStatus.ConnectFailure || ex.Status==WebExceptionStatus.ReceiveFailure || (ex.Status==WebExceptionStatus.UnknownError && respFromEx == null) )
				{
					RalrezoManager.RunOnMainThread(delegate {
						NetworkMgr.GetInstance().SetInternetConnection( false );
					});	
				}
			}
			else
			{
				m_responseFromServer = "{\"mcode\":[999]}";
				responseStream = null;
			}
			
			Success = false;

		}
		catch (Exception ex)
		{
			// Any other exception replaces the body with a fixed error JSON so that the fail
			// callback still receives JSON.
			m_responseFromServer = "{\"mcode\":[999]}";
			responseStream = null;
			Success = false;
			DebugSystem.LogError( "Api_Exception", ex.Message );
		}
		finally
		{
			// Reads the body for both successful and HTTP-error responses; a read failure swaps in
			// the fixed error JSON and clears Success.
			if( responseStream != null )
			{
				reader = new System.IO.StreamReader(responseStream);
				try
				{
					m_responseFromServer = reader.ReadToEnd();
				}
				catch (IOException)
				{
					m_responseFromServer = "{\"mcode\":[999]}";
					Success = false;
				}
				catch (WebException)
				{
					m_responseFromServer = "{\"mcode\":[999]}";
					Success = false;
				}
			}

			if( reader != null )
			{
				reader.Close();
			}
			
			if( responseStream != null )
			{
				responseStream.Close();
			}
			
			if( webResponse != null )
			{
				webResponse.Close();
			}
		}

		// Posted once for each attempt that is not retried; FinishCallback then runs from the
		// main-thread dispatch.
		RalrezoManager.RunOnMainThread(this);
	}

}

/// <summary>
/// Wraps a plain Action so it can go through the same callback queue as requests; Run does nothing.
/// </summary>
public class BaseCallback : IBaseCallback
{
	System.Action callback;
	public BaseCallback( System.Action _callback ) 
	{
		callback = _callback;
	}

	#region IBaseCallback implementation
	public void FinishCallback ()
	{
		if(callback != null)
			callback();
	}
	#endregion

	#region IBaseRequest implementation
	public void Run ()
	{
	}
	#endregion
}
