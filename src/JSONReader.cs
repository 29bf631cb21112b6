/*
 * Base for a JSON document that is first read from a saved file and then refreshed over HTTP. The
 * constructor parses the saved file if one exists. Start attaches a MonoBehaviour whose coroutine
 * polls for finished downloads, and reloadFile or downloadFile then begins a request on a
 * background thread. That thread retries failures and posts its result to the main thread, where
 * the text is parsed (reloadFile only) and downloadEnded is set. The coroutine then runs
 * DownloadedEnded, which saves the text or reports the failure, and invokes the stored callback.
 * Subclasses provide the URL, save path, parse step and failure hooks.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using static Belsadex.Bravetor.Analytics.Events;
using UnityEngine;

public abstract class JSONReader
{
    /// <summary>
    /// Receives true when the download succeeded or when an earlier local load did.
    /// </summary>
    public delegate void callBack(bool result);
    private delegate void callBackRequest(bool result, string txt);
    private JSON m_jsonFile;
    protected bool allreadyDownloadFail = false;
    protected bool allreadyLocalFail = false;
    private bool downloadEnded = false;
    private bool resultDownload;
    protected bool localLoadSuccess = false;
    private MonoBehaviour m_caller;
    protected callBack m_callback;
    private bool isDownloading;
    /// <summary>
    /// Handle of the polling coroutine, kept so the running copy can be stopped before it is
    /// replaced or the caller is detached.
    /// </summary>
    private IEnumerator checkDownloadedEnded_Routine;

    public bool LoadLocal
    {
        get
        {
            return this.localLoadSuccess;
        }
    }

    protected abstract void parse(JSON json);
    protected abstract string getJSONPath();
    protected abstract string getJSONSavePath();
    protected abstract void onLocalFail();
    protected abstract void onDownloadFail();
    private object fileLock = new object();

    /// <summary>
    /// The constructor calls the subclass's parse through loadFromResources, so that parse runs
    /// before the subclass's own constructor body.
    /// </summary>
    public JSONReader()
    {
        this.ResetFlags();
        loadFromResources();
    }

    /// <summary>
    /// allreadyDownloadFail is cleared only here. After Start, a second failed download in a row
    /// therefore takes the logging branch of DownloadedEnded instead of calling onDownloadFail
    /// again.
    /// </summary>
    protected virtual void ResetFlags()
    {
        this.allreadyDownloadFail = false;
        this.allreadyLocalFail = false;
        this.downloadEnded = false;
    }

    public void Start(MonoBehaviour _caller)
    {

        // A second Start only logs an error, then carries on and binds to the new caller.
        if (this.m_caller != null)
        {
            DebugSystem.LogError("JSONReader_Start", "JSONReader has already started");
        }

        this.m_caller = _caller;

        this.ResetFlags();

        if (this.checkDownloadedEnded_Routine != null) this.m_caller.StopCoroutine(this.checkDownloadedEnded_Routine);
        this.checkDownloadedEnded_Routine = this.CheckDownloadedEnded();
        this.m_caller.StartCoroutine(this.checkDownloadedEnded_Routine);
    }

    public void Stop()
    {
        if (this.m_caller != null)
        {
            if (this.checkDownloadedEnded_Routine != null) this.m_caller.StopCoroutine(this.checkDownloadedEnded_Routine);
            this.m_caller = null;
        }
    }

    IEnumerator CheckDownloadedEnded()
    {
        while(true)
        {
            // Checked every 0.25 s. Once a request is running, the inner loop polls every 0.05 s
            // until the main-thread callback sets downloadEnded, and DownloadedEnded then runs
            // inside this coroutine.
            if (isDownloading)
            {
                while (this.downloadEnded == false)
                {
                    yield return new WaitForSeconds(0.05f);
                }
                isDownloading = false;
                DownloadedEnded();
            }
            yield return new WaitForSeconds(0.25f);
        }
    }

    public void reloadFile(callBack callBack, string path)
    {

        // Without Start, no coroutine polls downloadEnded, so the callback is never invoked. The
        // request is still sent after this error.
        if (this.m_caller == null)
        {
            DebugSystem.LogError("JSONReader_reloadFile", "JSONReader is not started");
        }

        this.m_callback = callBack;
        this.downloadAndParseResource(this.m_callback, path);
    }

    public void reloadFile(callBack callBack)
    {
        this.reloadFile(callBack, this.getJSONPath());
    }

    public void downloadFile(callBack callBack, string path)
    {

        if (this.m_caller == null)
        {
            DebugSystem.LogError("JSONReader_reloadFile", "JSONReader is not started");
        }

        this.m_callback = callBack;
        this.donwloadWithoutParse(this.m_callback, path);
    }

    public void downloadFile(callBack callBack)
    {
        this.downloadFile(callBack, this.getJSONPath());
    }

    public bool IsEmpty()
    {
        // Also true after a failed download, because that download replaces m_jsonFile with a new
        // JSON that is never filled.
        return this.m_jsonFile == null || this.m_jsonFile.fields.Count == 0;
    }

    protected void loadFromResources()
    {
        this.m_jsonFile = new JSON();
        string jsonString = null;

        // A missing or empty saved file leaves localLoadSuccess false, and parse is not called.
        if(this.existsSavedJSON())
            jsonString = File.ReadAllText(this.getJSONSavePath());

        if (!string.IsNullOrEmpty(jsonString))
        {
            this.m_jsonFile.serialized = jsonString;
            this.parse(this.m_jsonFile);
            this.localLoadSuccess = true;
        }

    }

    /* Download json file from server. If the connection fails, use local data. */
    private void downloadAndParseResource(callBack m_callBack, string path)
    {
        this.downloadEnded = false;

        MyThreadRequest request = new MyThreadRequest(path, new callBackRequest((result, txt) => {
            this.m_jsonFile = new JSON();

            // Empty text or "{}" counts as a failure even when the HTTP request itself succeeded.
            result = result && txt != string.Empty && txt != "{}";
            this.resultDownload = result;
            if (result)
            {
                this.m_jsonFile.serialized = txt;
                this.parse(this.m_jsonFile);
            }

            // Set last, after parse, so the polling coroutine continues only once the new data is
            // in place.
            this.downloadEnded = true;
        }));

        System.Threading.Thread thread =
            new System.Threading.Thread(new System.Threading.ThreadStart(request.Run));

        isDownloading = true;
        thread.Start();
    }

    /*  Download a json file without parse data  */
    private void donwloadWithoutParse(callBack m_callBack, string path)
    {
        // Same flow as downloadAndParseResource, but the text is only stored, not parsed;
        // DownloadedEnded still saves it to the save path.
        this.downloadEnded = false;

        MyThreadRequest request = new MyThreadRequest(path, new callBackRequest((result, txt) => {
            this.m_jsonFile = new JSON();

            result = result && txt != string.Empty && txt != "{}";
            this.resultDownload = result;
            if (result)
            {
                this.m_jsonFile.serialized = txt;
            }

            this.downloadEnded = true;
        }));

        System.Threading.Thread thread =
            new System.Threading.Thread(new System.Threading.ThreadStart(request.Run));

        isDownloading = true;
        thread.Start();
    }

    private void DownloadedEnded()
    {
        if (!this.resultDownload)
        {
            // The first failure since ResetFlags goes to the subclass hook. Any later failure is
            // sent to analytics with the URL and device model instead.
            if (!this.allreadyDownloadFail)
            {
                this.allreadyDownloadFail = true;
                this.onDownloadFail();
            }
            else
            {
                Belsadex.Bravetor.Analytics.Events.Logs.SendLogError("Error_Location",
                    JSON.SerializeAny(new Dictionary<string, object> {
                        {Parameter.Source.ToString() , getJSONPath()},
                        {Parameter.Device.ToString() , ContextAPI.deviceModel}
                    }));
                DebugSystem.LogError("Error_Location", "Download already failed and there is no internet file for this JSON");
            }
        }
        else
        {
            // Saved only on success, so a failed download never overwrites the cached file.
            this.saveJSON(this.m_jsonFile);
        }


        if (this.m_callback != null)
        {
            // Example: offline with a cached file, resultDownload is false but localLoadSuccess is
            // true, so the callback receives true. It runs after onDownloadFail, even when that
            // hook has started another download.
            this.m_callback(this.resultDownload || this.localLoadSuccess);
        }
    }

    private void saveJSON(JSON jsonData)
    {
        // The lock serialises writes from this instance. The directory is created on the first
        // save.
        lock (this.fileLock)
        {
            var directoryPath = Path.GetDirectoryName(this.getJSONSavePath());
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
            File.WriteAllText(this.getJSONSavePath(), jsonData.serialized);
        }
    }

    protected bool existsSavedJSON()
    {
        var path = this.getJSONSavePath();
        return System.IO.File.Exists(path);
    }

    private class MyThreadRequest
    {
        public string m_filePath;
        public callBackRequest m_callBackRequest;
        public int m_retries;

        /// <summary>
        /// With the default of three retries, a failing URL is tried four times, with a one-second
        /// sleep before each retry.
        /// </summary>
        public MyThreadRequest(string filePath, callBackRequest request, int retries = 3)
        {
            this.m_filePath = filePath;
            this.m_callBackRequest = request;
            this.m_retries = retries;
        }


        // The method that will be called when the thread is started.
        public void Run()
        {

            HttpWebRequest httpWReq =  (HttpWebRequest) HttpWebRequest.Create(m_filePath);
            httpWReq.Method = "GET";
            httpWReq.ContentType = "application/json";
            httpWReq.Headers.Add("X-Requested-With", "XMLHttpRequest");

            StreamReader reader = null;

            string responseFromServer = string.Empty;

            WebResponse resultJason = null;

            bool success = false;

            System.IO.Stream responseStream = null;

            try
            {
                // A WebException here, or an IOException or WebException while the body is read
                // below, triggers a retry. Other exceptions escape the thread and the callback
                // never fires.
                resultJason = httpWReq.GetResponse();
                responseStream = resultJason.GetResponseStream();
                success = true;
            }
            catch (WebException)
            {
                success = false;
            }
            finally
            {
                if (responseStream != null)
                {
                    reader = new StreamReader(responseStream);
                    try
                    {
                        responseFromServer = reader.ReadToEnd();
                    }
                    catch (IOException)
                    {
                        success = false;
                    }
                    catch (WebException)
                    {
                        success = false;
                    }
                }

                if (reader != null)
                {
                    reader.Close();
                }

                if (responseStream != null)
                {
                    responseStream.Close();
                }

                if (resultJason != null)
                {
                    resultJason.Close();
                }

                // Each retry calls Run again on the same worker thread with fresh locals, so only
                // the final attempt's result reaches the callback.
                if ((!success) && (m_retries > 0))
                {
                    Thread.Sleep(1000);
                    m_retries--;
                    Run();
                }
                else
                {
                    // The callback, and with it the subclass parse, is handed to
                    // RalrezoManager.RunOnMainThread rather than being called from this worker
                    // thread.
                    RalrezoManager.RunOnMainThread(() => {
                        this.m_callBackRequest(success, responseFromServer);
                    });
                }
            }
        }
    }
}
