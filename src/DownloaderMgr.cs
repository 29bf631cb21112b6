/*
 * Queues downloads of images, sounds, bundles and videos and keeps an on-disk cache of them under
 * the persistent data path, with a JSON index of cached URLs. Download() adds an item to a
 * per-type queue. Each Update then sends queued items to one of three places, up to a per-type
 * cap: a load from disk when the cached copy is current, a HEAD check when a cached copy exists
 * but may be stale, or a full download. Finished downloads go into m_filesDownloaded, keyed by
 * full URL, and that map is written to the index file that Start reads back. Per-type folder sizes
 * are tracked, and the oldest files are evicted when a new file would pass the configured limit.
 * Start must run before any other member, because it creates every collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DownloaderMgr : ILogicMgr {
	public enum TypeResource { NOT_VALID = -1, IMAGE, SOUND, BUNDLE, VIDEO, RESOURCES_TYPES }

	public static event Action OnCacheOverloaded;

	/// <summary>
	/// Downloads not yet started, per type. A linked list lets priority items go to the front and
	/// deferred items go to the back.
	/// </summary>
	private Dictionary<TypeResource, LinkedList<DownloadableObject>> m_remainDownloads;
	/// <summary>
	/// Downloads in flight, per type. Its count is compared with m_maxDownloadsByType to cap how
	/// many run at once.
	/// </summary>
	private Dictionary<TypeResource, List<DownloadableObject>> m_currentDownloads;
	/// <summary>
	/// Items being served from the cache. Each Update polls them until they finish.
	/// </summary>
	private List<DownloadableObject> m_diskDownloads;
	/// <summary>
	/// HEAD checks waiting to be sent. CheckHeaders moves them into m_currentHeadersDownloads while
	/// fewer than 10 are in flight there.
	/// </summary>
	private Queue<DownloadableObject> m_pendingHeadersDownloads;
	private List<DownloadableObject> m_currentHeadersDownloads;

	/// <summary>
	/// These flags let Update skip scanning when there is nothing to do. They are set when work is
	/// added and recomputed during the scan.
	/// </summary>
	private bool m_isDownloading = false;
	private bool m_hasDownloads = false;
	/// <summary>
	/// When true, new Download calls go to the front of their type's queue instead of the back.
	/// </summary>
	private bool m_newDownloadsPriority = false;

	private bool m_online = true;

	private Dictionary<TypeResource, int> m_maxDownloadsByType;
	/// <summary>
	/// Byte limits per type, compared with sums of FileInfo.Length. The default is 50,000,000.
	/// </summary>
	private Dictionary<TypeResource, int> m_maxDirectorySizeByType;
	private Dictionary<TypeResource, long> m_curDirectorySizeByType;
	/// <summary>
	/// Seconds a cached file whose URL has no query timestamp counts as current, measured from its
	/// timestampMark.
	/// </summary>
	private long m_maxTimeInCache = 0;
	/// <summary>
	/// -1 turns off the cache-wipe check in InitFileCache.
	/// </summary>
	private long m_lastTSResetCache = 0;

	/// <summary>
	/// Cache additions since the last index write. AddFileToCache flushes the index once this
	/// passes m_maxDownloadsWithoutCache.
	/// </summary>
	private int m_downloadsWithoutCache = 0;
	private int m_maxDownloadsWithoutCache = 0;

	// to index
	private Dictionary<string, FileDownloaded> m_filesDownloaded;
	/// <summary>
	/// URLs per type, used to pick eviction candidates. UpdateFileCache rebuilds it from
	/// m_filesDownloaded.
	/// </summary>
	private Dictionary<TypeResource, List<string>> m_filesIndexByType;
	/// <summary>
	/// Full paths of the files that were in the index when it was loaded. EraseUnusedAssets deletes
	/// files on disk that are not in this list.
	/// </summary>
	private List<string> m_allFilesDownloaded;

	public static DownloaderMgr GetInstance() {
		return AppMgr.GetInstance ().GetDownloaderMgr ();
	}

	/// <summary>
	/// InitConstants must run before InitFileCache, which reads m_lastTSResetCache. Folder sizes
	/// are measured last because the wipe in InitFileCache can delete the whole Downloads folder.
	/// </summary>
	public override void Start() {
        NetworkMgr.OnEnterOffline += OnOffline;

		m_remainDownloads = new Dictionary<TypeResource, LinkedList<DownloadableObject>> ();
		// The loop starts at 0, which is IMAGE, so NOT_VALID (-1) gets no queue.
		for (TypeResource type = 0; type < TypeResource.RESOURCES_TYPES; ++type)
			m_remainDownloads [type] = new LinkedList<DownloadableObject>();
		
		m_currentDownloads = new Dictionary<TypeResource, List<DownloadableObject>>();
		for (TypeResource type = 0; type < TypeResource.RESOURCES_TYPES; ++type)
			m_currentDownloads [type] = new List<DownloadableObject>();
		
		m_diskDownloads = new List<DownloadableObject> ();
		m_pendingHeadersDownloads = new Queue<DownloadableObject> ();
		m_currentHeadersDownloads = new List<DownloadableObject> ();

		m_filesDownloaded = new Dictionary<string, FileDownloaded> ();

		InitConstants ();
		InitFileCache ();

		m_curDirectorySizeByType = new Dictionary<TypeResource, long> ();
		for (TypeResource type = TypeResource.IMAGE; type < TypeResource.RESOURCES_TYPES; ++type) {
			m_curDirectorySizeByType [type] = GetDirSize (type);
		}
	}

	/// <summary>
	/// This order lets an item dispatched this frame to disk or to a HEAD check be polled or sent
	/// in the same frame.
	/// </summary>
	public override void Update(){
		CheckRemainingDownloads ();
		CheckDiskDownloads ();
		CheckHeaders ();
		CheckCurrentDownloads ();
	}

	public void SetNewDownloadsPriority(bool newPriority) {
		m_newDownloadsPriority = newPriority;
	}

	public DownloadableObject Download(string url, TypeResource type, System.Action<DownloadableObject> onFinish = null) {
		DownloadableObject downloadObject = new DownloadableObject (url, type, 3);
		if (onFinish != null)
			downloadObject.SetOnFinish (onFinish);

		EnqueueDownload (downloadObject, type, false);
		// Setting this makes the next Update scan the queues.
		m_hasDownloads = true;

		return downloadObject;
	}

	/// <summary>
	/// The lookup uses the full URL including the query. The text after '?' must parse as a long,
	/// and it must equal the stored mark. For example, "a.png?1500" counts only if its entry's
	/// timestampMark is 1500.
	/// </summary>
	public bool IsFileDownloaded(string url) {
		string[] textUrl = url.Split ('?');

		if (!m_filesDownloaded.ContainsKey (url))
			return false;

		if (textUrl.Length > 1) {
			long timestampMark = long.Parse (textUrl [1]);
			return timestampMark == m_filesDownloaded [url].timestampMark;
		}

		return true;
	}

	/// <summary>
	/// An index entry whose file is gone is dropped from both the map and the type list. A URL
	/// without a query is current while mark + m_maxTimeInCache &gt; now. For example, mark 1000
	/// with 864000 stays current until now reaches 865000.
	/// </summary>
	public bool IsFileUpToDate(string url) {
		if (!IsFileDownloaded (url))
			return false;

		if (!File.Exists (GetFilePath (url, false))) {
			m_filesIndexByType [m_filesDownloaded [url].typeResource].Remove (url);
			m_filesDownloaded.Remove (url);
			return false;
		}

		bool isValid = false;
		string[] textUrl = url.Split ('?');

		if (textUrl.Length > 1) {
			long timestampMark = long.Parse (textUrl [1]);
			isValid = timestampMark == m_filesDownloaded [url].timestampMark;
		} else
			isValid = m_filesDownloaded [url].timestampMark + m_maxTimeInCache > ExtendedMethods.DateToTimeStamp (DateTime.Now);

		return isValid;
	}

	public long GetTimestampMark(string url) {
		if (m_filesDownloaded.ContainsKey (url)) {
			return m_filesDownloaded [url].timestampMark;
		}

		return 0;
	}

	public int GetVersion(string url) {
		if (m_filesDownloaded.ContainsKey (url)) {
			return m_filesDownloaded [url].version;
		}

		return 0;
	}

	public string GetFilePath(string url, bool appendHeader = true) {
		if (!IsFileDownloaded (url))
			return string.Empty;

		string typeFolder = m_filesDownloaded [url].typeResource.ToString ().ToLower ();
		string fileName = m_filesDownloaded [url].fileName;

		string headerValue = appendHeader ? "file://" : string.Empty;

		return string.Format("{0}{1}/{2}/{3}", headerValue, GetDownloadsDirPath (), typeFolder, fileName);
	}

	public string GetDownloadsDirPath() {
		return Path.Combine (AppController.GetPersistentDataPath(), "Downloads"); 
	}

	/// <summary>
	/// Returns the file's size in bytes as a float, or 0 when the URL has no index entry.
	/// </summary>
	public float GetFileSize(string url) {
		float fSize = 0;
		if (m_filesDownloaded.ContainsKey (url)) {
			FileInfo info = new FileInfo(GetFilePath(url, false));
			fSize = info.Length;
		}

		return fSize;
	}

	/// <summary>
	/// Moves timestampMark to now, so the time-based check in IsFileUpToDate treats the cached copy
	/// as current for another m_maxTimeInCache. The index is then rewritten.
	/// </summary>
	public void UpdateHeadersDownload(string url) {
		FileDownloaded file;
		if (m_filesDownloaded.TryGetValue (url, out file)) {
			file.timestampMark = ExtendedMethods.DateToTimeStamp (DateTime.Now);
			m_filesDownloaded [url] = file;

			UpdateFileCache ();
		}
	}

	public void StartDownload(DownloadableObject download) {
		download.StartDownload ();
		// Setting this flag makes CheckCurrentDownloads poll the new entry.
		m_isDownloading = true;

		m_currentDownloads [download.Type].Add (download);
	}

	public void StartLoadFromDisk(DownloadableObject download) {
		download.LoadFromDisk (GetFilePath (download.Url));
		m_diskDownloads.Add(download);
	}

	public void HeaderFound(DownloadableObject download) {
		// Frees a slot so CheckHeaders can send another queued HEAD check.
		m_currentHeadersDownloads.Remove (download);
	}

	public void RemoveURL(string url) {
		if (RemoveFileFromURL (url)) {
			UpdateFileCache ();
		}
	}

	/// <summary>
	/// The index is written once after all removals, not once per URL.
	/// </summary>
	public void RemoveURLs(List<string> urls) {
		bool modified = false;
		for (int i = 0; i < urls.Count; ++i) {
			if (RemoveFileFromURL (urls [i])) {
				modified = true;
			}
		}

		if (modified) {
			UpdateFileCache ();
		}
	}

	/// <summary>
	/// Deletes the whole Downloads tree recursively, including the index file, and empties the URL
	/// map.
	/// </summary>
	public void RemoveAllFiles() {
		if (Directory.Exists (GetDownloadsDirPath ())) {
			Directory.Delete (GetDownloadsDirPath (), true);
		}

		m_filesDownloaded.Clear ();
	}

	/// <summary>
	/// Runs two passes. The first deletes files on disk whose path is not in m_allFilesDownloaded
	/// and subtracts their size. The second removes index entries whose URL is not requested by
	/// TopicMgr's full batch.
	/// </summary>
	public void EraseUnusedAssets() {
		if (Directory.Exists (GetDownloadsDirPath ())) {
			for (TypeResource type = 0; type < TypeResource.RESOURCES_TYPES; ++type) {
				string dirPath = Path.Combine (GetDownloadsDirPath (), type.ToString ().ToLower ());
				if (Directory.Exists (dirPath)) {
					string[] files = Directory.GetFiles (dirPath, "*.*", SearchOption.TopDirectoryOnly);
					for (int i = 0; i < files.Length;++i) {
						if (!m_allFilesDownloaded.Contains(files[i])) {
							FileInfo fInfo = new FileInfo(files[i]);
							m_curDirectorySizeByType[type] -= fInfo.Length;
							RemoveFile(files[i]);
						}
					}
				}
			}

			List<ResourcesMgr.BatchObject.DownloadRequest> topicAssets = TopicMgr.GetTopicsBatchAll ().requests;
			List<string> topicAssetURLs = new List<string> ();
			for (int i = 0; i < topicAssets.Count; ++i) {
				topicAssetURLs.Add (topicAssets [i].url);
			}

			List<string> filesToRemove = new List<string> ();
			foreach (var kvp in m_filesDownloaded) {
				if (topicAssetURLs.Contains (kvp.Key) == false) {
					filesToRemove.Add (kvp.Key);
				}
			}

			if (filesToRemove.Count > 0) {
				RemoveURLs (filesToRemove);
			}
		}
	}

	#region OFFLINE
	private void OnOffline() {
		m_online = false;
	}

	private void OnOnline() {
		m_online = true;
	}
    #endregion

    #region INTERNAL
    /// <summary>
    /// The flag is cleared, then set again if any type still has queued items. Each queue then
    /// drains while under its cap. Canceled items are dropped.
    /// </summary>
    private void CheckRemainingDownloads() {
		if (m_hasDownloads) {
			m_hasDownloads = false;

			for (TypeResource type = 0; type < TypeResource.RESOURCES_TYPES; ++type) {
				if (HaveDownloadsByType(type)) {
					m_hasDownloads = true;
				}

				Queue<DownloadableObject> itemsLoopAtEnd = new Queue<DownloadableObject> ();

				while (HaveDownloadsByType(type) && CanDownloadByType(type)) {
					DownloadableObject download = GetNextDownload (type);
					if (!download.Canceled) {
						if (IsFileUpToDate (download.Url)) {
							StartLoadFromDisk (download);
						} else if (!IsAlreadyDownloading (type, download.Url)) {
							m_isDownloading = true;
							// A cached but stale copy gets its stored etag and file name, then
							// waits for a HEAD check instead of a full download.
							if (IsFileDownloaded (download.Url)) {
								download.ETAG = m_filesDownloaded [download.Url].etag;
								download.FileName = m_filesDownloaded [download.Url].fileName;
								m_pendingHeadersDownloads.Enqueue (download);
							} else {
								StartDownload (download);
							}
						} else {
							// A URL that is already in flight is held back. Putting it straight
							// back in the queue would let this while loop take the same item
							// forever, because deferring does not raise the in-flight count.
							itemsLoopAtEnd.Enqueue(download);
						}
					}
				}

				while (itemsLoopAtEnd.Count > 0) {
					// byEnding is true, so deferred items go to the back even when new downloads
					// have priority.
					EnqueueDownload (itemsLoopAtEnd.Dequeue (), type, true);
				}
			}
		}
	}

	private void CheckDiskDownloads() {
		if (m_diskDownloads.Count > 0) {
			// The loop runs backwards so that RemoveAt does not shift items that are still to be
			// visited.
			for (int i = m_diskDownloads.Count - 1; i >= 0; --i) {
				DownloadableObject download = m_diskDownloads [i];

				if (download.IsDownloadFinished ()) {
					download.IsDone = true;
					download.Finish ();

					m_diskDownloads.RemoveAt (i);
				}
			}
		}
	}

	private void CheckHeaders() {
		if (m_pendingHeadersDownloads.Count > 0) {
			while (m_currentHeadersDownloads.Count < 10 && m_pendingHeadersDownloads.Count > 0) {
				DownloadableObject dObject = m_pendingHeadersDownloads.Dequeue ();
				m_currentHeadersDownloads.Add (dObject);
				onResultRequest request = dObject.HeaderFound;

				// The download object supplies the success, failure and header callbacks for the
				// "HEAD" request.
				new RalrezoRequest (null, dObject.Url, null, null, dObject.HeaderSuccess, dObject.HeaderFail, "HEAD", 3, request);
			}
		}
	}

	/// <summary>
	/// Each in-flight item ends in one of four ways. A null download is canceled and finished. A
	/// finished download with errors and retries left is restarted in place. Any other finished
	/// download is removed, has its size checked against the folder limit, is cached if it had no
	/// errors, and is finished. An unfinished download adds the frame's time to TimeOut and is
	/// canceled once TimeOut reaches MaxTimeout.
	/// </summary>
	private void CheckCurrentDownloads() {
		if (m_isDownloading) {
			m_isDownloading = false;

			for (TypeResource type = 0; type < TypeResource.RESOURCES_TYPES; ++type) {
				if (m_currentDownloads [type].Count > 0) {
					m_isDownloading = true;

					for (int i = m_currentDownloads [type].Count - 1; i >= 0; --i) {
						DownloadableObject download = m_currentDownloads [type] [i];

						if (download.IsDownloadNull()) {
							download.Cancel ();
							m_currentDownloads [type].RemoveAt (i);
							download.IsDone = true;
							download.Finish ();
							continue;
						}

						if (download.IsDownloadFinished ()) {
							if (download.HasErrors () && download.CanRetryDownload ())
								download.StartDownload ();
							else {
								m_currentDownloads [type].RemoveAt (i);
								CheckDirectorySize (type, download.FileSize);

								if (!download.HasErrors ()) {
									AddFileToCache (download);
								}

								// IsDone is set before Finish, so anything Finish runs already
								// sees the item as done.
								download.IsDone = true;
								download.Finish ();
							}
						}
						else {
							download.TimeOut += Time.deltaTime;
							if (download.TimeOut >= download.MaxTimeout) {
								download.Cancel ();
								m_currentDownloads [type].RemoveAt (i);
								download.IsDone = true;
								download.Finish ();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The queue must not be empty, because First would be null. Callers check HaveDownloadsByType
	/// first.
	/// </summary>
	private DownloadableObject GetNextDownload(TypeResource type) {
		DownloadableObject download = m_remainDownloads[type].First.Value;
		m_remainDownloads [type].RemoveFirst ();

		return download;
	}

	private void EnqueueDownload(DownloadableObject obj, TypeResource type, bool byEnding) {
		if (m_newDownloadsPriority && !byEnding) {
			m_remainDownloads [type].AddFirst (obj);
		} else {
			m_remainDownloads [type].AddLast (obj);
		}
	}

	private bool RemoveFile(string path) {
		if (File.Exists (path)) {
			File.Delete (path);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true only when the file existed on disk. The path and type are read before the entry
	/// is removed, because both look it up. The per-type URL lists are left alone here and are
	/// rebuilt when callers write the index.
	/// </summary>
	private bool RemoveFileFromURL(string url) {
		string fileToDelete = GetFilePath(url, false);
		long fileSize = 0;
		if (File.Exists (fileToDelete)) {
			FileInfo info = new FileInfo(fileToDelete);
			fileSize = info.Length;

			RemoveFile (fileToDelete);

			TypeResource type = GetTypeFromURL (url);
			m_curDirectorySizeByType [type] -= fileSize;
			m_filesDownloaded.Remove (url);

			return true;
		}

		return false;
	}

	private bool IsAlreadyDownloading(TypeResource type, string url) {
		for (int i = 0; i < m_currentDownloads[type].Count; ++i) {
			if (m_currentDownloads[type][i].Url == url) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Evicts the oldest files until current + new fits or none are left, then adds the new size.
	/// For example, with a limit of 50,000,000, a current size of 49,000,000 and a new file of
	/// 2,000,000, files go until the total fits. Any eviction rewrites the index and raises
	/// OnCacheOverloaded.
	/// </summary>
	private void CheckDirectorySize(TypeResource type, long newSize) {
		bool exceedsSize = false;
		while((m_curDirectorySizeByType[type] + newSize) > m_maxDirectorySizeByType[type] && m_filesIndexByType[type].Count > 0) {
			DeleteOldestFile(type);
			exceedsSize = true;
		}
		m_curDirectorySizeByType[type] += newSize;

		if (exceedsSize) {
			UpdateFileCache ();

			if (OnCacheOverloaded != null) {
				OnCacheOverloaded ();
			}
		}
	}

	/// <summary>
	/// Sums the byte sizes of the top-level files in the type's folder. It returns 0 when the
	/// folder is missing.
	/// </summary>
	private long GetDirSize(TypeResource type) {
		long rSize = 0;
		string dirPath = Path.Combine (GetDownloadsDirPath (), type.ToString ().ToLower ());
		if (Directory.Exists (dirPath)) {
			DirectoryInfo folder = new DirectoryInfo (dirPath);
			FileInfo[] files = folder.GetFiles ();

			foreach (var file in files) {
				rSize += file.Length;
			}
		}

		return rSize;
	}

	/// <summary>
	/// A linear scan finds the smallest timestampCreated, and on a tie the earliest in the list
	/// wins. The entry is removed from the map and the list even if its file is already gone.
	/// </summary>
	private void DeleteOldestFile(TypeResource type) {
		if (m_filesIndexByType[type].Count > 0) {
			int removeAt = 0;
			long smallestCreation = m_filesDownloaded [m_filesIndexByType[type] [0]].timestampCreated;
			for (int i = 1; i < m_filesIndexByType[type].Count; ++i) {
				FileDownloaded f = m_filesDownloaded [m_filesIndexByType [type] [i]];
				if (f.timestampCreated < smallestCreation) {
					removeAt = i;
					smallestCreation = f.timestampCreated;
				}
			}

			FileDownloaded fd = m_filesDownloaded [m_filesIndexByType [type] [removeAt]];
			if (File.Exists (GetFilePath(fd.url, false))) {
				FileInfo finfo = new FileInfo (GetFilePath (fd.url, false));
				m_curDirectorySizeByType [type] -= finfo.Length;
				File.Delete (GetFilePath(fd.url, false));
			}
			m_filesDownloaded.Remove (fd.url);
			m_filesIndexByType [type].RemoveAt (removeAt);
		}
	}

	/// <summary>
	/// Starts from per-type defaults: image 10, sound 5, bundle 2 and video 1 concurrent downloads,
	/// each with a 50,000,000-byte folder. The config's "value" and "size" under each type's key
	/// override them. An empty serialized string means there is no config.
	/// </summary>
	private void InitConstants() {
		JSON jConstants = ConfigJSONReader.getDownloaderConfig();
		m_maxDownloadsByType = new Dictionary<TypeResource, int> ();
		m_maxDirectorySizeByType = new Dictionary<TypeResource, int> ();
		for (TypeResource type = TypeResource.IMAGE; type < TypeResource.RESOURCES_TYPES; ++type) {
			int maxDownloads = 1, maxDirSize = 50000000;
			string key = string.Empty;
			switch (type) {
			case TypeResource.BUNDLE:
				maxDownloads = 2;
				key = "bundle";
				break;
			case TypeResource.IMAGE:
				maxDownloads = 10;
				key = "image";
				break;
			case TypeResource.SOUND:
				maxDownloads = 5;
				key = "sound";
				break;
			case TypeResource.VIDEO:
				maxDownloads = 1;
				key = "video";
				break;
			default:
				break;
			}

			if (!String.IsNullOrEmpty (jConstants.serialized) && jConstants.fields.ContainsKey (key)) {
				JSON jDefault = jConstants.ToJSON (key);
				if (jDefault.fields.ContainsKey ("value")) {
					maxDownloads = jDefault.ToInt ("value");
				}
				if (jDefault.fields.ContainsKey ("size")) {
					maxDirSize = jDefault.ToInt ("size");
				}
			}

			m_maxDirectorySizeByType [type] = maxDirSize;
			m_maxDownloadsByType [type] = maxDownloads;
		}

		m_maxTimeInCache = 3600 * 24 * 10; // ten days
		m_lastTSResetCache = -1;
		m_maxDownloadsWithoutCache = 5;
		if (!String.IsNullOrEmpty (jConstants.serialized)) {
			if (jConstants.fields.ContainsKey ("maxTimeInCache")) {
				// This value is read as a string and converted to long, unlike the int-valued
				// settings.
				m_maxTimeInCache = Convert.ToInt64(jConstants.ToString ("maxTimeInCache"));
			}

			if (jConstants.fields.ContainsKey ("maxDownloadsWithoutCache")) {
				m_maxDownloadsWithoutCache = jConstants.ToInt ("maxDownloadsWithoutCache");
			}

			if (jConstants.fields.ContainsKey ("lastTSResetCache")) {
				m_lastTSResetCache = jConstants.ToInt ("lastTSResetCache");
			}
		}
	}

	/// <summary>
	/// True while any download is in flight. AddFileToCache uses it to flush the index when the
	/// last download finishes.
	/// </summary>
	private bool HaveDownloads() {
		bool hasDownloads = false;
		for (TypeResource type = 0; type < TypeResource.RESOURCES_TYPES; ++type) {
			if (m_currentDownloads[type].Count > 0) {
				hasDownloads = true;
			}
		}

		return hasDownloads;
	}

	private bool HaveDownloadsByType(TypeResource type) {
		return m_remainDownloads[type].Count > 0;
	}

	private bool CanDownloadByType(TypeResource type) {
		return m_currentDownloads[type].Count < m_maxDownloadsByType[type];
	}

	private TypeResource GetTypeFromURL(string url) {
		FileDownloaded fd = null;
		m_filesDownloaded.TryGetValue (url, out fd);
		return fd != null ? fd.typeResource : TypeResource.NOT_VALID;
	}

	// FILE CACHE
	private class FileDownloaded {
		public string url;
		public string fileName;
		public string etag;
		public long timestampCreated;
		public long timestampMark;
		public int version;
		public TypeResource typeResource;

		public void ReadFromJSON(JSON data) {
			etag = data.ToString ("etag");
			url = data.ToString ("url");
			fileName = data.ToString ("fileName");
			// SaveToJSON writes the type as its int value. Enum.Parse accepts that numeric string
			// as well as the name.
			typeResource = (TypeResource)Enum.Parse (typeof(TypeResource), data.ToString ("type"));
			version = data.ToInt ("version");
			timestampMark = long.Parse (data.ToString ("timestampMark"));
			// Entries without timestampCreated fall back to their mark, which keeps eviction order
			// defined for them.
			timestampCreated = timestampMark;
			if (data.fields.ContainsKey ("timestampCreated")) {
				timestampCreated = long.Parse (data.ToString ("timestampCreated"));
			}
		}

		public JSON SaveToJSON() {
			JSON json = new JSON ();
			json.fields.Add ("url", url);
			json.fields.Add ("fileName", fileName);
			json.fields.Add ("etag", etag);
			json.fields.Add ("type", (int)typeResource);
			json.fields.Add ("version", version);
			json.fields.Add ("timestampMark", timestampMark.ToString ());
			json.fields.Add ("timestampCreated", timestampCreated.ToString ());
			return json;
		}
	}

	/// <summary>
	/// The version starts at 0 and goes up by one each time the URL is cached again. When the URL
	/// has a query, timestampMark is taken from it so that IsFileDownloaded matches.
	/// </summary>
	private void AddFileToCache(DownloadableObject download) {
		int nextVersion = 0;
		if (IsFileDownloaded(download.Url))
			nextVersion = m_filesDownloaded [download.Url].version + 1;

		FileDownloaded fd = new FileDownloaded ();
		fd.url = download.Url;
		fd.etag = download.ETAG;
		fd.fileName = download.FileName;
		fd.typeResource = download.Type;
		fd.version = nextVersion;
		fd.timestampCreated = ExtendedMethods.DateToTimeStamp (DateTime.Now);
		fd.timestampMark = ExtendedMethods.DateToTimeStamp (DateTime.Now);

		string[] textUrl = download.Url.Split ('?');
		if (textUrl.Length > 1) {
			fd.timestampMark = long.Parse (textUrl [1]);
		}

		if (!IsFileDownloaded (fd.url))
			m_filesDownloaded.Add (fd.url, fd);
		else
			m_filesDownloaded [fd.url] = fd;


		// The index is written immediately for videos. For other types it is written when the
		// counter passes the maximum, for example on the 6th addition with a maximum of 5, or when
		// nothing is left in flight. The download has already been removed from m_currentDownloads
		// by then.
		bool dump = (download.Type == TypeResource.VIDEO);

		if (!dump) {
			m_downloadsWithoutCache++;
			dump = m_downloadsWithoutCache > m_maxDownloadsWithoutCache || !HaveDownloads ();
		}

		if (dump) {
			UpdateFileCache ();
		}
	}

	private string GetIndexPathName() {
		return Path.Combine (GetDownloadsDirPath (), "index");
	}

	private void InitFilesTypeIndex() {
		m_filesIndexByType = new Dictionary<TypeResource, List<string>> ();
		for (TypeResource type = TypeResource.IMAGE; type < TypeResource.RESOURCES_TYPES; ++type)
			m_filesIndexByType [type] = new List<string> ();
	}

	private void ClearIndex() {
		for (TypeResource type = TypeResource.IMAGE; type < TypeResource.RESOURCES_TYPES; ++type)
			m_filesIndexByType [type].Clear();
	}

	/// <summary>
	/// If the configured reset timestamp is newer than the one saved in PlayerPrefs, the whole
	/// cache is wiped and now is stored. Because the index file lives inside Downloads, a wipe also
	/// deletes it, so the load below finds nothing. Otherwise each index key is a URL whose value
	/// is a FileDownloaded entry.
	/// </summary>
	private void InitFileCache() {
		JSON json = new JSON ();

		InitFilesTypeIndex ();
		m_allFilesDownloaded = new List<string> ();
		m_downloadsWithoutCache = 0;

		if (m_lastTSResetCache != -1) {
			long lastResetTS = long.Parse (PlayerPrefs.GetString ("LAST_RESET_CACHE", "0"));

			if (lastResetTS < m_lastTSResetCache) {
				PlayerPrefs.SetString ("LAST_RESET_CACHE", ExtendedMethods.DateToTimeStamp(DateTime.Now).ToString());
				RemoveAllFiles ();
			}
		}

		if (File.Exists(GetIndexPathName())) {
			json.serialized = File.ReadAllText(GetIndexPathName());

			var file = json.fields;
			foreach (var kvp in file) {
				FileDownloaded fd = new FileDownloaded ();
				fd.ReadFromJSON (json.ToJSON (kvp.Key));
				m_filesDownloaded.Add (kvp.Key, fd);
				m_filesIndexByType [fd.typeResource].Add (fd.url);
				m_allFilesDownloaded.Add (GetFilePath(fd.url, false));
			}
		}
	}

	/// <summary>
	/// Resets the flush counter, rebuilds the per-type URL lists from the map, and rewrites the
	/// whole index.
	/// </summary>
	private void UpdateFileCache() {
		m_downloadsWithoutCache = 0;

		JSON json = new JSON ();
		ClearIndex ();
		foreach (var kvp in m_filesDownloaded) {
			json.fields.Add(kvp.Key, kvp.Value.SaveToJSON ());
			m_filesIndexByType [kvp.Value.typeResource].Add (kvp.Key);
		}

		File.WriteAllText (GetIndexPathName (), json.serialized);
	}
	#endregion
}
