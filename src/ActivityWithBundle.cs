/*
 * An activity built from downloadable bundles. Fill reads the bundle list and the waiting-screen
 * icons, sounds and words. Its content batch combines the icons, sounds, bundles and, when
 * present, the preview video. Playing creates runtime data and loads the "LoadingScreen" scene;
 * lookups by bundle name serve code that runs afterwards.
 */
using System.Collections.Generic;
using static Belsadex.Bravetor.Analytics.Events;
using Belsadex.Bravetor.Model;
using UnityEngine;
using UnityEngine.Networking;

public class ActivityWithBundle : ActivityInterface
{
    protected List<Bundle> _bundles;
    string[] _waitingScreenSounds;
    string[] _waitingScreenIcons;
    string[] _waitingScreenWords;

    #region Getters

    public List<Bundle> Bundles
    {
        get { return _bundles; }
    }

    public string[] WaitingScreenSounds
    {
        get { return _waitingScreenSounds; }
    }

    public string[] WaitingScreenIcons
    {
        get { return _waitingScreenIcons; }
    }

    public string[] WaitingScreenWords
    {
        get { return _waitingScreenWords; }
    }
    #endregion

    public ActivityWithBundle(CategoryMgr mngr) : base(mngr){}

    /// <summary>
    /// Each Bundle is tagged with this activity's ID, which the base Fill has already set.
    /// </summary>
    protected override void FillActivity(JSON js)
    {
        _bundles = new List<Bundle>();
        JSON[] bundlesJS = js.ToArray<JSON>("bundles");
        for (int i = 0; i < bundlesJS.Length; i++)
        {
            Bundle newBundle = new Bundle(ID, bundlesJS[i]);
            _bundles.Add(newBundle);
        }
        _waitingScreenSounds = js.ToArray<string>("waiting_screen_sounds");
        _waitingScreenIcons = js.ToArray<string>("waiting_screen_icons");
        _waitingScreenWords = js.ToArray<string>("waiting_screen_words");
    }

    public override void PlayActivity()
    {
        ActivityRuntimeData.Create();
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScreen");
    }

    public override ResourcesMgr.BatchObject CreateBatch()
    {
        ResourcesMgr.BatchObject batch = ResourcesMgr.instance.CreateBatch();
        batch.AddURLs(WaitingScreenIcons, DownloaderMgr.TypeResource.IMAGE);
        batch.AddURLs(WaitingScreenSounds, DownloaderMgr.TypeResource.SOUND);
        batch.AddBundles(Bundles);
        // _previewURL is read by the base Fill after FillActivity, so it is available here once
        // Fill has finished.
        if (!string.IsNullOrEmpty(_previewURL))
            batch.AddURL(_previewURL, DownloaderMgr.TypeResource.VIDEO);
        return batch;
    }

    /// <summary>
    /// Returns the first bundle whose name matches exactly, or null when there is none.
    /// </summary>
    public Bundle GetBundle(string bundleName)
    {
        return Bundles.Find(obj => obj.name == bundleName);
    }

    public bool HasBundle(string bundleName)
    {
        return Bundles.Exists(obj => obj.name == bundleName);
    }

}
