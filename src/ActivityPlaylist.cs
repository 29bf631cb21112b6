/*
 * An activity made up of other activities, whose IDs are listed in "activity_data.playlist". Its
 * download batch collects the requests of each listed activity's batch. BuildPlayList resolves the
 * IDs through AppController in list order. It is never played as a unit; PlayActivity only logs an
 * error.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActivityPlaylist : ActivityInterface
{
    string[] _playlist;

    public ActivityPlaylist(CategoryMgr mngr) : base(mngr) { }

    protected override void FillActivity(JSON js)
    {
        JSON data = js.ToJSON("activity_data");
        _playlist = data.ToArray<string>("playlist");
    }

    public override ResourcesMgr.BatchObject CreateBatch()
    {
        ResourcesMgr.BatchObject batch = ResourcesMgr.instance.CreateBatch();

        for (int i = 0; i < _playlist.Length; i++)
        {
            var act = AppController.GetInstance().GetActivity(_playlist[i]);
            ResourcesMgr.BatchObject actBatch = act.GetBatch();
            // Only each request's URL and type are copied into the new batch; the member batches
            // themselves are not added.
            List<ResourcesMgr.BatchObject.DownloadRequest> downloads = actBatch.requests;
            for (int d = 0; d < downloads.Count; d++)
            {
                batch.AddURL(downloads[d].url, downloads[d].type);
            }
        }
        return batch;
    }

    public override void PlayActivity()
    {
        DebugSystem.LogError("ActivityPlayList", "Play activity must never be called");
    }

    public override List<ActivityInterface> BuildPlayList()
    {
        List<ActivityInterface> list = new List<ActivityInterface>();
        for (int i = 0; i < _playlist.Length; i++)
        {
            list.Add(AppController.GetInstance().GetActivity(_playlist[i]));
        }
        return list;
    }
}
