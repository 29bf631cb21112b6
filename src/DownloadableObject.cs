/*
 * Downloads one remote resource into a per-type folder under the downloads directory, checks it,
 * then reads it back from disk through a WWW so it can be handed out as a texture, audio clip or
 * asset bundle. StartDownload runs a WebClient asynchronously. Its completion handler records
 * size, ETag and headers, then passes the MD5 check to the main thread, which either flags a
 * mismatch or calls LoadFromDisk. Callers poll IsDownloadFinished, GetErrors and GetProgress, then
 * take the resource once through a getter, which disposes both loaders. HeaderFound is a second
 * entry path that compares ETags to choose between a fresh download and a disk load.
 */
using System.Collections.Generic;
using System.Net;
using System.IO;
using UnityEngine;
using System.Threading;
using System.Linq;
using System;
using System.Security.Cryptography;
using UnityEngine.Audio;
using System.ComponentModel;
using UnityEngine.Networking;

public class DownloadableObject {

    /// <summary>
    /// Until the first progress event, MaxTimeout holds the 20-second first-byte limit; that event
    /// drops it to this 10-second limit and zeroes TimeOut.
    /// </summary>
    private const float DOWNLOAD_TIMEOUT = 10; // seconds
    private const float DOWNLOAD_TIMEOUT_FIRST_BYTE = 20; // seconds

    private DownloaderMgr.TypeResource	        m_typeResource;         // type of resource

    private Action<DownloadableObject>          m_onFinish;             // On Finish Download Method    
    private Dictionary<string, string>          m_clientHeaders;        // Headers received by the client
    private WebClient                           m_client;               // Client instance to download
    private WWW                                 m_diskLoad;             // instance to get the downloaded file
    private bool                                m_downloadStarted;      // When the download has started
    private bool                                m_fromDisk;             // If resource has been loaded from disk
    private bool                                m_diskLoadStarted;      // If disk lodad has started
    private bool                                m_finishedDownload;     // Indicates that download has finished
    private string                              m_url;                  // URL of resource
    private string                              m_webErrors             = string.Empty; // errors obtained from WebClient
    private string                              m_etag;                 // ETAG value of the resource
    private string                              m_fileName              = string.Empty; // File name of downloaded file
    private string                              m_filePath              = string.Empty; // File path of downloaded file
    /// <summary>
    /// Counts StartDownload calls, including the first; LoadFromDisk does not add to it.
    /// </summary>
    private int                                 m_curRetry;             // Times downloaded
    private int                                 m_maxRetries;           // Max retries
    private float                               m_timeout;              // Timeout
    private float                               m_maxTimeout            = DOWNLOAD_TIMEOUT_FIRST_BYTE;
    private float                               m_lastProgress;         // Last progress number;
    private bool                                m_canceled;             // Indicates that was canceled
    private float                               m_currentProgress;      // Progress of the download
    private long                                m_totalSize;            // Total size to download

    /// <summary>
    /// Only stores the URL, type and retry limit; nothing is fetched until StartDownload,
    /// LoadFromDisk or HeaderFound runs.
    /// </summary>
    public DownloadableObject(string url, DownloaderMgr.TypeResource type, int maxRetries = 3)
    {
        m_url = url;
        m_typeResource = type;
        m_downloadStarted = false;
        m_fromDisk = false;

        m_curRetry = 0;
        m_maxRetries = maxRetries;

        m_diskLoadStarted = false;

    }

    public DownloaderMgr.TypeResource Type
    {
        get { return m_typeResource; }
    }

    public string Url
    {
        get { return m_url; }
    }

    public string ETAG
    {
        get { return m_etag; }
        set { m_etag = value; }
    }

    public bool FromDisk
    {
        get { return m_fromDisk; }
    }

    public bool Canceled
    {
        get { return m_canceled; }
    }

    public string FileName
    {
        get { return m_fileName; }
        set { m_fileName = value; }
    }

    public long FileSize
    {
        get { return m_totalSize; } 
    }

    public float TimeOut
    {
        get { return m_timeout; }
        set { m_timeout = value; }
    }

    public float MaxTimeout
    {
        get { return m_maxTimeout; }
    }

    public bool IsDone
    {
        get { return m_finishedDownload; }
        set { m_finishedDownload = value; }
    }

    /// <summary>
    /// Each call clears error and cancel state and counts one attempt. If FileName is already set
    /// it is reused, so a retry writes to the same file instead of a new GUID-named one.
    /// </summary>
    public void StartDownload()
    {
        IsDone = false;

        ++m_curRetry;
        m_webErrors = string.Empty;
        m_canceled = false;
        m_diskLoadStarted = false;

        // Files go in a folder named after the lowercase resource type;
        // Finish_DownloadFileCompleted rebuilds the same path to hash the file.
        string root = Path.Combine(DownloaderMgr.GetInstance().GetDownloadsDirPath(), Type.ToString().ToLower());

        if (!Directory.Exists(root))
        {
            Directory.CreateDirectory(root);
        }

        if (string.IsNullOrEmpty(m_fileName))
        {
            string[] urlSplited = m_url.Split('?');
            Guid guid = Guid.NewGuid();

            string[] splitedName = urlSplited[0].Split('/');
            string fileName = Path.GetFileNameWithoutExtension(splitedName[splitedName.Length - 1]);
            string extension = Path.GetExtension(splitedName[splitedName.Length - 1]);
            FileName = string.Format("{0}_{1}{2}", fileName, guid.ToString().Replace("-", string.Empty),extension);
        }

        m_filePath = Path.Combine(root, m_fileName);

        m_client = new WebClient();
        // A null Proxy makes the client connect directly rather than through the system proxy.
        m_client.Proxy = null;
        m_client.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadFileCompleted);
        m_client.DownloadFileAsync(new System.Uri(m_url), m_filePath);
        // Each progress event restarts the idle timer, switches to the shorter limit and stores
        // the percentage as a fraction, e.g. 40 becomes 0.4 for GetProgress.
        m_client.DownloadProgressChanged += (s, e) =>
        {
            m_timeout = 0;
            m_maxTimeout = DOWNLOAD_TIMEOUT;
            m_currentProgress = e.ProgressPercentage / 100f;
        };

        m_downloadStarted = true;
    }

    /// <summary>
    /// An error message takes precedence over cancellation, and only a clean completion goes on to
    /// the MD5 check and disk load. A cancel also sets m_canceled, which makes IsDownloadFinished
    /// report true, and removes the partly written file.
    /// </summary>
    private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
        if (e.Error != null)
        {
            m_webErrors = e.Error.Message;
        }
        else if (e.Cancelled || m_canceled)
        {
            m_webErrors = "Download canceled";
            m_canceled = true;
            if (File.Exists(m_filePath))
            {
                File.Delete(m_filePath);
            }
        }
        else
        {
            // Read from the sender: Dispose may already have dropped m_client on the main thread.
            WebClient client = (WebClient)sender;
            // A missing Content-Length converts from null to 0, so the file is then treated as
            // small and gets hashed.
            m_totalSize = Convert.ToInt64(client.ResponseHeaders["Content-Length"]);
            // The quotes around the ETag are stripped so it can be compared with a plain lowercase
            // hex MD5 string later. A response without one has an empty ETag, which no MD5 matches.
            m_etag = (client.ResponseHeaders["ETAG"] ?? string.Empty).Replace("\"", string.Empty);
            // Get Client Headers
            m_clientHeaders = new Dictionary<string, string>();

            // Copies every response header into a dictionary so HasHeader and GetHeaders can still
            // answer after the client is gone.
            for(int i = 0; i < client.ResponseHeaders.Count; i++)
            {
                m_clientHeaders[client.ResponseHeaders.GetKey(i)] = client.ResponseHeaders.Get(i);
            } 

            RalrezoManager.RunOnMainThread(() => Finish_DownloadFileCompleted());
        }
    }

    private void Finish_DownloadFileCompleted()
    {
        // Files over 500000 bytes skip the MD5 comparison and go straight to the disk load. A
        // 600000-byte Content-Length is never checked against the ETag, while a 400000-byte one
        // is.
        bool isHugeFile = (m_totalSize > 500000);

        string downloadDirPath = DownloaderMgr.GetInstance().GetDownloadsDirPath();
        string typeDir = Type.ToString().ToLower();
        string path = string.Format("{0}/{1}/{2}", downloadDirPath, typeDir, m_fileName);
        string md5HashString = string.Empty;
        MD5 md5Provider;
        FileStream fs;

        if (!isHugeFile)
        {
            // Get the MD5
            md5Provider = MD5.Create();
            fs = File.OpenRead(path);
            // The hash is formatted as lowercase hex without dashes, the same form as the
            // quote-stripped ETag, so the two compare equal only when the ETag is this file's
            // plain MD5.
            md5HashString = BitConverter.ToString(md5Provider.ComputeHash(fs)).Replace("-", string.Empty).ToLower();
            fs.Close();
        }

        // A mismatch sets an error and the cancel flag but keeps the file. IsDownloadFinished then
        // returns true, and CanGet refuses the resource because HasErrors is true.
        if (md5HashString != m_etag && !isHugeFile)
        {
            m_webErrors = "MD5 and Etag doesn't match";
            m_canceled = true;
        }
        else
        {
            LoadFromDisk(string.Format("{0}{1}", "file://", path));
        }
    }

    public void LoadFromDisk(string path)
    {
        IsDone = false;
        m_diskLoad = new WWW(path);
        m_downloadStarted = true;
        m_diskLoadStarted = true;
        m_fromDisk = true;
    }

    public void SetOnFinish(Action<DownloadableObject> callback)
    {
        m_onFinish = callback;
    }


    public void Finish()
    {
        if (m_onFinish != null)
        {
            m_onFinish(this);
        }
    }

    /// <summary>
    /// The counter is increased before each download starts, so with m_maxRetries 3 the checks
    /// after the first, second and third attempts return true, true and false.
    /// </summary>
    public bool CanRetryDownload()
    {
        return m_curRetry < m_maxRetries;
    }

    /// <summary>
    /// Indicates that donwnloads where not instanced
    /// </summary>
    /// <returns></returns>
    public bool IsDownloadNull()
    {
        return m_client == null && m_diskLoad == null;
    }

    /// <summary>
    /// Does nothing if already cancelled. With a running client, CancelAsync leads to the cancelled
    /// branch of DownloadFileCompleted, which deletes the partial file; without a client, only the
    /// WWW is released.
    /// </summary>
    public void Cancel()
    {
        if(!Canceled)
        {
            // Set first: a download finishing while it is cancelled takes the cancelled path.
            m_canceled = true;
            DownloaderMgr.GetInstance().RemoveURL(m_url);

            if (m_client != null)
            {
                m_client.CancelAsync();
                m_client = null;
            }
            else
            {
                Dispose();
            }
        }
    }

    /// <summary>
    /// Indicates if a header is not empty and contains data
    /// </summary>
    /// <param name="header"></param>
    /// <returns></returns>
    public bool HasHeader(string header)
    {
        // Headers exist only after a WebClient transfer completes without error or cancel, so a
        // resource that was only loaded from disk reports none.
        if (!m_downloadStarted || m_clientHeaders == null || m_clientHeaders.Count == 0)
            return false;

        return m_clientHeaders.ContainsKey(header);
    }

    public float GetProgress()
    {
        float progress = 0;
        if (m_downloadStarted)
        {
            progress = m_currentProgress;
        }

        // Fix for obtaining error on retries
        if (progress == 0.5f && m_lastProgress == 0)
        {
            progress = 0f;
        }
        // End fix

        m_lastProgress = progress;

        return progress;
    }

    /// <summary>
    /// Cancellation counts as finished. Otherwise a download is finished only when its WWW disk
    /// load is done, so a completed WebClient transfer alone is not enough; once a getter has
    /// disposed the loaders, this returns false again.
    /// </summary>
    public bool IsDownloadFinished()
    {
        if (m_canceled)
        {
            return true;
        }

        if (!m_downloadStarted || IsDownloadNull() || !m_diskLoadStarted)
        {
            return false;
        }

        return m_diskLoad.isDone;
    }

    public bool HasErrors()
    {
        return !string.IsNullOrEmpty(GetErrors());
    }

    /// <summary>
    /// Web and MD5 errors come first. WWW errors are reported only after the disk load is done, and
    /// null means no error so far.
    /// </summary>
    public string GetErrors()
    {
        if(!string.IsNullOrEmpty(m_webErrors))
        {
            return m_webErrors;
        }

        if (!m_downloadStarted || !m_diskLoadStarted || m_diskLoad == null || !m_diskLoad.isDone)
        {
            return null;
        }

        return m_diskLoad.error;
    }

    public Dictionary<string, string> GetHeaders()
    {
        if (!m_downloadStarted) {
            return null;
        }

        return m_clientHeaders;
    }

    /// <summary>
    /// Each getter takes the resource and then disposes both loaders, so it can be taken only once.
    /// A second call finds no loaders, fails the finished check in CanGet, logs an error and
    /// returns null.
    /// </summary>
    public Texture2D GetTexture2D()
    {
        if (!CanGet())
        {
            return null;
        }

        Texture2D retval = m_diskLoad.texture;
        Dispose();

        return retval;
    }


    /// <summary>
    /// Can get resource
    /// </summary>
    /// <returns></returns>
    public bool CanGet()
    {
        // Checks run in the order finished, errors, cancelled. A cancel through the WebClient also
        // sets an error message and is logged as an error; a cancel made with no client reaches
        // the third check.
        bool retVal = true;
        if (!IsDownloadFinished())
        {
            DebugSystem.LogError("Download_GetResource", string.Format("Trying to get {0} before is downloaded", m_url));
            retVal = false;
        }
        else if (HasErrors())
        {
            DebugSystem.LogError("Download_GetResource", string.Format("Trying to get {0} and has errors {1}", m_url, GetErrors()));
            retVal = false;
        }
        else if (Canceled)
        {
            DebugSystem.Log(string.Format("Download_GetResource => Trying to get {0} already canceled", m_url));
            retVal = false;
        }

        return retVal;
    }

    public Texture2D GetTexture2D(Texture2D source)
    {
        if (!CanGet())
        {
            return null;
        }

        // Fills the caller's texture rather than creating one, and returns that same instance.
        m_diskLoad.LoadImageIntoTexture(source);

        Dispose();
        return source;
    }

    public AudioClip GetAudioClip()
    {
        if (!CanGet())
        {
            return null;
        }

        AudioClip retval = m_diskLoad.audioClip;
        Dispose();

        return retval;
    }

    public AssetBundle GetAssetBundle()
    {
        if (!CanGet())
        {
            return null;
        }

        AssetBundle retval = m_diskLoad.assetBundle;
        Dispose();
        return retval;
    }

    #region Header utility methods
    /// <summary>
    /// Handles the result of a header request for this URL. On success, the response ETag without
    /// quotes is compared with the stored one: a change starts a new download, while a match loads
    /// the cached file and calls UpdateHeadersDownload. A failed request also falls back to the
    /// cached file.
    /// </summary>
    public void HeaderFound(bool success, string response, int[] errors)
    {
        DownloaderMgr.GetInstance().HeaderFound(this);

        if (success)
        {
            JSON json = new JSON();
            json.serialized = response;

            string etag = json.ToString("ETag").Replace("\"", string.Empty);
            if (etag != m_etag)
            {
                DownloaderMgr.GetInstance().StartDownload(this);
            }
            else
            {
                DownloaderMgr.GetInstance().StartLoadFromDisk(this);
                DownloaderMgr.GetInstance().UpdateHeadersDownload(m_url);
            }
        }
        else
        {
            DownloaderMgr.GetInstance().StartLoadFromDisk(this);
        }
    }

    /// <summary>
    /// Adapts a successful response to onResultRequest with an empty error array; HeaderFail does
    /// the same with false.
    /// </summary>
    public void HeaderSuccess(string response, onResultRequest callBack)
    {
        if (callBack != null)
        {
            callBack(true, response, new int[] { });
        }
    }

    public void HeaderFail(string response, onResultRequest callBack)
    {
        if (callBack != null)
        {
            callBack(false, response, new int[] { });
        }
    }
    #endregion

    #region LOCAL UTILTIY METHODS
    /// <summary>
    /// Gets local URL of the resource accesible via UnityEngine.WWW
    /// </summary>
    /// <returns></returns>
    public string GetLocalURL()
    {
        return DownloaderMgr.GetInstance().GetFilePath(m_url, true);
    }
    #endregion

    #region DISPOSABLE IMPLEMENTATION

    /// <summary>
    /// Dispose the downloadable object
    /// </summary>
    public void Dispose()
    {
        // After both loaders are released and nulled, IsDownloadNull is true and no getter can
        // return the resource.
        if (m_diskLoad != null)
        {
            m_diskLoad.Dispose();
            m_diskLoad = null;
        }

        if (m_client != null)
        {
            m_client.Dispose();
            m_client = null;
        }                
    }
    #endregion


}
