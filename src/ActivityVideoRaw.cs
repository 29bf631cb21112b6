/*
 * A video activity with one file URL per screen shape, chosen from the current screen's aspect
 * ratio. Fill reads the URLs and the subtitle list and, for hidden activities that are already
 * downloaded, looks up the local path. Download and the LocalURI getter store that local path in
 * _local_url. Playing uses the in-place kids-mode player, which prefers the local file and
 * otherwise streams. Outside kids mode it loads the "VideoRaw" scene. A video that is not stored
 * locally counts as ready for streaming rather than needing a download.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Belsadex.Bravetor.Analytics.Events;
using Belsadex.Bravetor;

public class ActivityVideoRaw : ActivityInterface
{
    /// <summary>
    /// Hold the same URL when the JSON has no "videoUrls" object.
    /// </summary>
    string _urlVideo_16_9;
    string _urlVideo_4_3;




	Dictionary<int, Subtitle> subtitles = new Dictionary<int, Subtitle>();
	
	string _local_url;

	/// <summary>
	/// The first read starts a load of the aspect-matched video and caches the local location it
	/// returns; later reads reuse it.
	/// </summary>
	public string LocalURI
	{
		get
		{
			if (string.IsNullOrEmpty(_local_url))
			{
				_local_url = ResourcesMgr.instance.LoadFromURL(GetVideoPathByAspect(), 
                                                                DownloaderMgr.TypeResource.VIDEO, 
                                                                delegate(DownloadableObject obj) { obj.Dispose(); }, 
                                                                false)
									.GetLocalURL();
			}
			return _local_url;
		}
	}

	public string StreamingURI
	{
		get
		{
			return GetVideoPathByAspect();
		}
	}

	public Dictionary<int, Subtitle> Subtitles
	{
		get
		{
			return subtitles;	
		}
	}

    public ActivityVideoRaw(CategoryMgr mngr) : base(mngr) { }

    protected override void FillActivity(JSON js)
    {
        // "videoUrls" supplies two aspect variants; otherwise the single "url" serves both.
        if (js.fields.ContainsKey ("videoUrls"))
        {
            _urlVideo_16_9 = js.ToJSON ("videoUrls").ToString ("url16_9");
            _urlVideo_4_3 = js.ToJSON ("videoUrls").ToString ("url4_3");
        }
        else
        {
            _urlVideo_16_9 = js.ToString ("url");
            _urlVideo_4_3 = js.ToString ("url");
        }

        GetSubtitles(js.ToJSON("activity_data").ToArray<JSON>("Subtitles"));

        // A hidden video already on the device gets its local path filled in during Fill.
        if (Hidden && ResourcesMgr.instance.IsDownloaded(GetVideoPathByAspect()))
        {
            ResourcesMgr.instance.LoadFromURL(GetVideoPathByAspect(),
                                    DownloaderMgr.TypeResource.VIDEO,
                                    delegate (DownloadableObject obj)
                                    {
                                        _local_url = obj.GetLocalURL();
                                        obj.Dispose();
                                    },
                                    false);
        }
    }

	/// <summary>
	/// Times are "minutes:seconds"; entries are keyed by total seconds, so "1:05" and
	/// "2:05" get keys 65 and 125.
	/// </summary>
	void GetSubtitles(JSON[] subtitlesArray)
	{
		subtitles.Clear();
		for (int i = 0; i < subtitlesArray.Length; i++)
		{
			Subtitle sub = new Subtitle();
			
			string t = subtitlesArray[i].ToString("time");
			string[] times = t.Split(':');
			// TimeSpan(0, m, s) takes the parts as hours 0, minutes and seconds. Two subtitles
			// with the same time produce the same key, and Dictionary.Add then throws.
			TimeSpan tm = new TimeSpan(0, int.Parse(times[0]), int.Parse(times[1]));
			sub.time = tm;

			sub.key = subtitlesArray[i].ToString("key");

			subtitles.Add((int)tm.TotalSeconds, sub);
		}
	}

	[System.Serializable]
	public class Subtitle
	{
		public TimeSpan time;
		public string key;
	}
	
    public override void PlayActivity()
    {
        ActivityRuntimeData data = ActivityRuntimeData.Create ();

        if ( IsKidsMode() )
        {
            // Plays from local storage only when the aspect-matched file is downloaded.
            string uri = CanPlayFromLocal() ? LocalURI : StreamingURI;

            UIMgr.GetInstance ().GetController<KidsModeController> ().LoadVideo (uri);

            // Load timing starts and stops at once, so no load time is measured in this path.
            data.StartLoadTime ();
            data.StopLoadTime ();

            data.StartActivityTime ();
        }
        else
        {
            WaitScreen.Show ();
            SceneManager.LoadScene ("VideoRaw");
            // A sleepTimeout of -1 stops the screen from dimming while the video scene runs.
            Screen.sleepTimeout = -1;
        }
    }

    public override ResourcesMgr.BatchObject CreateBatch()
    {
        ResourcesMgr.BatchObject batch = ResourcesMgr.instance.CreateBatch();
        batch.AddURL(GetVideoPathByAspect (), DownloaderMgr.TypeResource.VIDEO);
        return batch;
    }

    /// <summary>
    /// Schedule the download and update its status
    /// </summary>
    public override void Download()
    {
        downloadStatus = DownloadStatus.DOWNLOADING;

        // On error or an empty result the status is recomputed; the callback still fires, also on cancel.
        GetBatch().Load(delegate (ResourcesMgr.BatchObject obj)
        {
            if (!obj.IsCanceled() && !obj.HasErrors() && obj.downloads.Count > 0)
            {
                downloadStatus = DownloadStatus.READY;
                _local_url = obj.downloads[0].GetLocalURL();
            }
            // A cancel keeps the status that the canceller set.
            else if (!obj.IsCanceled())
            {
                downloadStatus = DownloadStatus.READY_FOR_STREAMING;
                UpdateDownloadStatus();
            }
            DownloadCallback();
            obj.Dispose();
        }, false);
    }

    public override void UpdateDownloadStatus()
    {
        if (downloadStatus != DownloadStatus.DOWNLOADING)
        {
            // Unlike the base version, a file that is not downloaded becomes READY_FOR_STREAMING,
            // not TO_DOWNLOAD.
            downloadStatus = GetBatch().IsDownloaded() ? DownloadStatus.READY : DownloadStatus.READY_FOR_STREAMING;
        }
    }
    
    public bool CanPlayFromLocal()
    {
        return ResourcesMgr.instance.IsDownloaded (GetVideoPathByAspect ());
    }

    /// <summary>
    /// Both the &gt;= 1.7 and &gt;= 1.5 branches choose the 16:9 file. Examples: 1920x1080 gives
    /// 1.78 and uses 16:9; 1440x960 gives 1.5 and uses 16:9; 1024x768 gives 1.33 and uses 4:3.
    /// </summary>
    string GetVideoPathByAspect()
    {
        float aspect = (float)Screen.width / (float)Screen.height;
		string str = _urlVideo_16_9;
		if (aspect >= 1.7f)
		{
			str = _urlVideo_16_9;
		}
		else if (aspect >= 1.5f)
		{
			str = _urlVideo_16_9;
		}
		else
		{
			str = _urlVideo_4_3;
		}

        return str;
    }

    /// <summary>
    /// True only when the app is in kids mode and the current playlist has a single entry.
    /// </summary>
    protected bool IsKidsMode()
    {
        return AppController.GetInstance ().IsKidsMode () && ActivityPlaylistMgr.GetInstance ().IsSingle ();
    }
}
