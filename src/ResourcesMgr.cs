/*
 * Wraps DownloaderMgr for fetching remote files and keeps the AssetBundles it has loaded in a
 * dictionary keyed by bundle group. LoadFromURL checks the URL, whether the file is up to date and
 * the connection, then either starts a download or reports null straight away. BatchObject runs
 * many such requests and calls back once every one has finished or the network drops. LoadBundles
 * starts one coroutine per bundle, waits on a shared counter tagged with a pass number, then
 * reports whether every requested group reached the dictionary. The singleton component is created
 * on first access and survives scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Ionic.Zip;
using Belsadex.Bravetor.Model;
using Bundle = Belsadex.Bravetor.Model.Bundle;

public class ResourcesMgr : MonoBehaviour {

    /// <summary>
    /// These are decimal megabytes: 2,500,000 bytes times 0.000001 is 2.5, which the {0:0.##}
    /// format shows as "2.5".
    /// </summary>
    public const float BYTES_TO_MB = 0.000001f;

    private static ResourcesMgr _instance = null;
    public static ResourcesMgr instance{
		get { 
			// The first access creates a GameObject with this component and runs Setup before
			// returning, so bundles exists for any caller that goes through instance.
			if(_instance == null){
				GameObject go = new GameObject("ResourceMgr");
				_instance = go.AddComponent<ResourcesMgr>();
                _instance.Setup();
            }
            return _instance;
		}
	}

    /// <summary>
    /// IE_LoadBundle fills this under Bundle.group, while LoadFromBundle, GetBundle and HasBundle
    /// look up whatever string they are given, such as a Bundle.Type name, so that string has to
    /// equal the group.
    /// </summary>
    public Dictionary<string, AssetBundle> bundles;

        #region Coroutine vars
    private Coroutine Co_LoadBundles;
    /// <summary>
    /// bundlesToLoad counts the unfinished loads of the current pass; loadPass numbers the passes
    /// so loads left over from a stopped pass don't decrement the newer count.
    /// </summary>
    private int bundlesToLoad;
    private int loadPass;
        #endregion Coroutine vars
	
    private void Setup(){
        // Keeps the manager and its loaded bundles alive across scene changes.
        DontDestroyOnLoad(this);
		bundles = new Dictionary<string, AssetBundle> ();
    }

        #region Unload
	public void Clean(){
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    public void CleanDownloaderManagerUnusedAssets() {
        DownloaderMgr.GetInstance().EraseUnusedAssets();
    }
        #endregion Unload

        #region Resources
    public T LoadFromResources<T>(string path) where T : UnityEngine.Object {
        return Resources.Load<T>(path);
    }
    #endregion Resources

        #region Bundles
    public T LoadFromBundle<T>(string path, Bundle.Type bundleType) where T : UnityEngine.Object {
        return LoadFromBundle<T>(path, bundleType.ToString());
    }

    public T LoadFromBundle<T>(string path, string extension, Bundle.Type bundleType) where T : UnityEngine.Object {
        // For example, path "icons/star" with extension "png" becomes "icons/star.png".
        string finalPath = string.Format("{0}.{1}", path, extension);
        return LoadFromBundle<T>(finalPath, bundleType.ToString());
    }

    public T LoadFromBundle<T>(string path, string bundleType) where T : UnityEngine.Object {
        T result = null;
        // A missing bundle logs twice: once here, and once below for the null result.
        if (bundles.ContainsKey(bundleType)) {
            result = bundles[bundleType].LoadAsset<T>(path);
        }
        else {
            DebugSystem.LogError("ResourcesMgr.LoadFromBundle", string.Format("Bundle {0} is not loaded", bundleType));
        }

        if (result == null) {
            DebugSystem.LogError("ResourcesMgr.LoadFromBundle", string.Format("Couldn't load {0} from bundle", path));
        }

        return result;
    }
        #endregion Bundle

        #region URL
    ///<summary>
    ///If onEnd == null, only downloads the file.
    ///Otherwise, use the onEnd callback to receive downloaded info. 
    ///</summary>
    public DownloadableObject LoadFromURL(string url, DownloaderMgr.TypeResource type, Action<DownloadableObject> onEnd = null, bool onlyDownload = false) {
        // Each early exit calls onEnd(null) synchronously before returning null, so a caller that
        // tracks completion through onEnd still hears back.
        if (string.IsNullOrEmpty(url)) {
            if (onEnd != null) { onEnd(null); }
            return null;
        }

        // With onlyDownload set, a file that is already current needs no work.
        if (onlyDownload && DownloaderMgr.GetInstance().IsFileUpToDate(url)) {
            if (onEnd != null) { onEnd(null); }
            return null;
        }

        // Offline, a file already on disk can still go through DownloaderMgr; only a file that can
        // be neither reached nor found on disk ends here with null.
        if (NetworkMgr.GetInstance().HasInternetConnection() || DownloaderMgr.GetInstance().IsFileDownloaded(url)) {
            return DownloaderMgr.GetInstance().Download(url, type, onEnd);
        }
        else {
            if (onEnd != null) { onEnd(null); }
            return null;
        }
    }

    public BatchObject CreateBatch() {
        return new BatchObject();
    }

    public string GetLocalURL(string url) {
        return DownloaderMgr.GetInstance().GetFilePath(url, true);
    }

    public string GetFileSizeInMB(string url) {
        float sizeInBytes = DownloaderMgr.GetInstance().GetFileSize(url);
        return string.Format("{0:0.##}", sizeInBytes * BYTES_TO_MB);
    }
    
    public void DeleteURL(string url) {
        DownloaderMgr.GetInstance().RemoveURL(url);
    }

    public void DeleteURLs(List<string> urls) {
        DownloaderMgr.GetInstance().RemoveURLs(urls);
    }

        #region Bundles
    public delegate void LoadingBundles_End(bool success);

    public void DownloadBundles(List<Bundle> bundleList, Action<bool> onEnd) {
        StartCoroutine(IE_DownloadBundles(bundleList, onEnd));
    }

    /// <summary>
    /// No callback is passed to LoadFromURL here. Completion is found by polling each frame, null
    /// entries count as finished, and onEnd always receives true whatever each download's outcome.
    /// </summary>
    public IEnumerator IE_DownloadBundles(List<Bundle> bundleList, Action<bool> onEnd) {
        List<DownloadableObject> downloads = new List<DownloadableObject>();
        for (int i = 0; i < bundleList.Count; i++) {
            downloads.Add(LoadFromURL(bundleList[i].GetURL(), DownloaderMgr.TypeResource.BUNDLE));
        }

        while (!AreAllDownloadsCompleted(downloads)) {
            yield return null;
        }
        DebugSystem.Log("All bundles downloaded");

        onEnd(true);
    }

    private bool AreAllDownloadsCompleted(List<DownloadableObject> downloads) {
        return downloads.TrueForAll(delegate (DownloadableObject download) {
            return download == null || download.IsDone;
        });
    }

    public void LoadBundles(List<Bundle> bundleList, LoadingBundles_End onEnd) {
        // Stopping the previous outer coroutine does not stop the IE_LoadBundle coroutines it
        // started; the pass number keeps those from touching the new counter.
        if (Co_LoadBundles != null) {
            StopCoroutine(Co_LoadBundles);
        }
        Co_LoadBundles = StartCoroutine(IE_LoadBundles(bundleList, onEnd));
    }

    public void UnloadBundles(List<Bundle> bundleList) {
        if (bundles == null) {
            return;
        }

        // Unload(false) frees the bundle but leaves assets already loaded from it in use; groups
        // not in the dictionary are skipped.
        for(int i = 0; i < bundleList.Count; ++i) {
            string group = bundleList[i].group;
            AssetBundle tempBundle;
            if (bundles.TryGetValue(group, out tempBundle)) {
                tempBundle.Unload(false);
                bundles.Remove(group);
            }
        }
        DebugSystem.Log("<color=#8887e4>(UnloadBundles) Bundles remaining => " + bundles.Values.Count + "</color>");
    }

    public void UnloadBundles() {
        if (bundles == null) {
            return;
        }

        foreach (KeyValuePair<string, AssetBundle> pair in bundles) {
            AssetBundle tempBundle = pair.Value;
            // Unload(true) also destroys every asset loaded from these bundles, so nothing taken
            // from them should still be referenced.
            tempBundle.Unload(true);
        }
        bundles.Clear();
    }

    public AssetBundle GetBundle(Bundle.Type bundleType) {
        return GetBundle(bundleType.ToString());
    }

    public AssetBundle GetBundle(string bundleType) {
        AssetBundle bundle = null;
        if (bundles.ContainsKey(bundleType)) {
            bundle = bundles[bundleType];
        }
        return bundle;
    }

    public bool HasBundle(Bundle.Type bundleType) {
        return HasBundle(bundleType.ToString());
    }

    public bool HasBundle(string bundleType) {
        return bundles.ContainsKey(bundleType);
    }

    private IEnumerator IE_LoadBundles(List<Bundle> bundleList, LoadingBundles_End onEnd) {
        // Each bundle coroutine of this pass decrements this when it ends, success or failure, so
        // the wait below always terminates.
        loadPass++;
        // With an empty list the wait ends at once and success is true, because TrueForAll holds
        // on an empty list.
        bundlesToLoad = bundleList.Count;
        for (int i = 0; i < bundleList.Count; ++i) {
            Bundle bundle = bundleList[i];
            StartCoroutine(IE_LoadBundle(bundle));
        }

        while (bundlesToLoad > 0) {
            yield return null;
        }

        // Every requested group must be present in the dictionary.
        bool success = bundleList.TrueForAll(delegate (Bundle b) { return bundles.ContainsKey(b.group); });
        onEnd(success);
    }

    private IEnumerator IE_LoadBundle(Bundle bundle) {
        // Captures the pass this load belongs to before yielding, since a later LoadBundles call
        // may raise loadPass in the meantime.
        int pass = loadPass;
        string url = string.Empty;
        url = DownloaderMgr.GetInstance().GetFilePath(bundle.GetURL(), true);

        // Loads the bundle from the local file path DownloaderMgr gives, passing DownloaderMgr's
        // version for the URL to Unity's cache.
        WWW www = WWW.LoadFromCacheOrDownload(url, DownloaderMgr.GetInstance().GetVersion(bundle.GetURL()));
        yield return www;

        // A non-empty error leaves tempBundle null and takes the logging branch.
        AssetBundle tempBundle = string.IsNullOrEmpty(www.error) ? www.assetBundle : null;
        if (tempBundle != null) {
            // A bundle of a group already loaded takes the place of the one before, which is unloaded.
            AssetBundle loaded;
            if (bundles.TryGetValue(bundle.group, out loaded)) {
                loaded.Unload(false);
            }
            bundles[bundle.group] = tempBundle;
        }
        else {
            DebugSystem.LogError("ResourcesMgr._LoadBundle", string.Format("Couldn't load bundle {0} - error={1}", bundle.name, www.error));
        }

        tempBundle = null;
        // The bundle is already held in the dictionary, so the WWW can be released.
        www.Dispose();

        // Only a load from the current pass counts down; a load from a superseded pass still
        // stores its bundle but leaves the counter alone.
        if (pass == loadPass) {
            bundlesToLoad--;
        }
    }
        #endregion Bundles

    public bool IsDownloaded(string url) {
        return DownloaderMgr.GetInstance().IsFileDownloaded(url);
    }

    public bool IsDownloadedAndUpdated(string url) {
        return DownloaderMgr.GetInstance().IsFileUpToDate(url);
    }
    #endregion URL

    #region Batch of Objects
    /// <summary>
    /// Collects download requests, starts them together, and reports completion, errors and
    /// progress. Requests persist across Load calls, while downloads last only until Dispose.
    /// </summary>
    public class BatchObject {
        #region Public members
        public List<DownloadRequest> requests = new List<DownloadRequest>();
        public List<DownloadableObject> downloads = new List<DownloadableObject>();
        #endregion Public members

        #region Private members
        private Action<BatchObject> onEnd;
        private bool canceled;
        private bool hasErrors;
        private bool starting;
        private bool endPending;
        #endregion Private members

        #region Public methods
        public void AddURL(string url, DownloaderMgr.TypeResource type) {
            if (!string.IsNullOrEmpty(url)) {
                DownloadRequest req = new DownloadRequest();
                req.url = url;
                req.type = type;
                requests.Add(req);
            }
        }

        public void AddURLs(List<string> urls, DownloaderMgr.TypeResource type) {
            for (int i = 0; i < urls.Count; i++) {
                if (string.IsNullOrEmpty(urls[i])) {
                    continue;
                }
                AddURL(urls[i], type);
            }
        }

        public void AddURLs(string[] urls, DownloaderMgr.TypeResource type) {
            for (int i = 0; i < urls.Length; i++) {
                if (string.IsNullOrEmpty(urls[i])) {
                    continue;
                }
                AddURL(urls[i], type);
            }
        }

        public void AddBundles(List<Bundle> bundles) {
            for (int i = 0; i < bundles.Count; i++) {
                AddURL(bundles[i].GetURL(), DownloaderMgr.TypeResource.BUNDLE);
            }
        }

        /// <summary>
        /// Only the other batch's requests are copied; its running downloads stay with it.
        /// </summary>
        public void AddBatch(BatchObject batch) {
            if (batch != null) {
                requests.AddRange(batch.requests);
            }
        }

        public void Load(Action<BatchObject> onEnd = null, bool onlyDownload = false) {
            this.onEnd = onEnd;

            // Dispose first drops the downloads from any earlier Load and unsubscribes, so the
            // subscription that follows is registered once however often Load runs.
            Dispose();
            SubscribeEvents();

            hasErrors = false;
            // starting marks the synchronous loop; any OnDownloadEnd call made during it only sets
            // endPending.
            starting = true;
            endPending = false;
            for (int i = 0; i < requests.Count; i++) {
                DownloadRequest req = requests[i];
                DownloadableObject download = ResourcesMgr.instance.LoadFromURL(req.url, req.type, OnDownloadEnd, onlyDownload);
                // Requests that LoadFromURL ended straight away return null and aren't tracked, so
                // they never hold up IsDone.
                if (download != null) {
                    downloads.Add(download);
                }
            }
            starting = false;
            // Example: with onlyDownload set and every file up to date, each request calls
            // OnDownloadEnd(null) inside the loop and downloads stays empty, so onEnd fires here
            // once, after the loop.
            if (endPending && this.onEnd != null && IsDone()) {
                this.onEnd(this);
            }
        }

        /// <summary>
        /// Download only in to phone cache.
        /// </summary>
        public void Download(Action<BatchObject> onEnd = null) {
            // The wrapper disposes before calling the caller's onEnd, so by then downloads is
            // empty and GetProgress reads 1.
            Load(delegate (BatchObject obj) {
                Dispose();
                if (onEnd != null) { onEnd(obj); }
            }, true);
        }

        public void Cancel() {
            canceled = true;

            for (int i = 0; i < downloads.Count; i++) {
                downloads[i].Cancel();
            }

            Dispose();
        }

        public void Delete() {
            Dispose();
            // Removes the files for every request, whether or not a download ran in this batch.
            ResourcesMgr.instance.DeleteURLs(GetRequests());
        }

        public bool IsDone() {
            return downloads.TrueForAll(delegate (DownloadableObject obj) {
                if (obj == null) { return true; }

                return obj.IsDone;
            });
        }

        public bool IsDownloaded() {
            // Asks DownloaderMgr about every request rather than about the running downloads, so
            // it can be true before Load; an empty batch counts as downloaded.
            return requests.TrueForAll(delegate (DownloadRequest obj) {
                return DownloaderMgr.GetInstance().IsFileDownloaded(obj.url);
            });
        }

        public bool IsDownloading() {
            // An empty download list counts as not downloading, even though IsDone is true for it.
            return downloads.Count > 0 && !IsDone();
        }

        public bool IsDownloadedAndUpdated() {
            return requests.TrueForAll(delegate (DownloadRequest obj) {
                return DownloaderMgr.GetInstance().IsFileUpToDate(obj.url);
            });
        }

        public bool CanDelete() {
            // True as soon as one request's file is on disk, so a partly downloaded batch can be
            // deleted.
            return requests.Exists(delegate (DownloadRequest obj) {
                return DownloaderMgr.GetInstance().IsFileDownloaded(obj.url);
            });
        }

        public bool HasErrors() {
            return hasErrors;
        }

        public bool IsCanceled() {
            return canceled;
        }

        public float GetProgress() {
            // Averages over the downloads; an entry whose IsDownloadNull is true adds nothing but
            // still counts. Example: progresses of 1 and 0.5 plus one such entry give 1.5 / 3 =
            // 0.5. With no downloads, the result is 1.
            float progress = 0;
            for (int i = 0; i < downloads.Count; i++) {
                if (!downloads[i].IsDownloadNull()) {
                    progress += downloads[i].GetProgress();
                }
            }

            if (downloads.Count > 0) {
                return progress / downloads.Count;
            }
            else {
                return 1;
            }
        }

        public DownloadableObject GetDownloadingObject() {
            // Returns the first entry, in list order, whose IsDownloadNull is false, or null if
            // there is none.
            for (int i = 0; i < downloads.Count; i++) {
                if (!downloads[i].IsDownloadNull()) {
                    return downloads[i];
                }
            }

            return null;
        }

        public int GetTotalToDownload() {
            return downloads.Count;
        }

        public int GetDownloadsLeft() {
            // Counts tracked downloads that aren't done yet; requests that LoadFromURL ended early
            // aren't tracked and so never count.
            int left = GetTotalToDownload();
            for (int i = 0; i < downloads.Count; ++i) {
                if (downloads[i].IsDone) {
                    left--;
                }
            }
            return left;
        }

        public string GetSizeInMB() {
            float sizeInBytes = 0;
            // Sums DownloaderMgr's sizes for every request; for example, 1,200,000 and 800,000
            // bytes give "2".
            for (int i = 0; i < requests.Count; i++) {
                sizeInBytes += DownloaderMgr.GetInstance().GetFileSize(requests[i].url);
            }

            return string.Format("{0:0.##}", sizeInBytes * BYTES_TO_MB);
        }

        public List<string> GetRequests() {
            List<string> urlsList = new List<string>();
            for (int i = 0; i < requests.Count; i++) {
                urlsList.Add(requests[i].url);
            }

            return urlsList;
        }
        #endregion Public methods

        #region Private methods
        private void OnDownloadEnd(DownloadableObject download) {
            if (download != null) {
                // Stays set once any finished download reports an error.
                hasErrors = hasErrors || download.HasErrors();
            }

            // onEnd fires once every tracked download is done; callbacks that run synchronously
            // during Load are deferred until every request has started.
            if (starting) {
                endPending = true;
            }
            else if (onEnd != null && IsDone()) {
                onEnd(this);
            }
        }

        /// <summary>
        /// Releases each tracked download and the offline subscription; it is public, and Load,
        /// Cancel, Delete and the Download wrapper all call it.
        /// </summary>
        public void Dispose() {
            for (int i = 0; i < downloads.Count; i++) {
                if (downloads[i] != null) {
                    downloads[i].Dispose();
                }
            }
            downloads.Clear();

            UnsubscribeEvents();
        }

        private void SubscribeEvents() {
            // NetworkMgr.OnEnterOffline is static, so the batch stays reachable through it until
            // UnsubscribeEvents runs.
            NetworkMgr.OnEnterOffline += OnOffline;
        }

        private void UnsubscribeEvents() {
            NetworkMgr.OnEnterOffline -= OnOffline;
        }

        private void OnOffline() {
            // Cancel disposes and unsubscribes first, so onEnd then sees an empty download list
            // and IsCanceled returns true.
            Cancel();
            if (onEnd != null) { onEnd(this); }
        }
        #endregion Private methods

        #region Subclasses
        public struct DownloadRequest {
            public string url;
            public DownloaderMgr.TypeResource type;
        }
        #endregion Subclasses
    }
    #endregion Batch of objects
}
