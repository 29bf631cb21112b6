/*
 * Opens an external web page taken from the activity JSON's "url" field. Playing first shows a
 * parental check, reports its result to analytics, and opens the page only if the check passes.
 * There is no content to download, so UpdateDownloadStatus reports the activity as ready.
 */
using static Belsadex.Bravetor.Analytics.Events;
using UnityEngine;

public class ActivityAdditionalMaterial : ActivityInterface
{
    string _url;

    #region Getters

    public string URL
    {
        get { return _url; }
    }

    #endregion

    public ActivityAdditionalMaterial(CategoryMgr mngr) : base(mngr) { }

    protected override void FillActivity(JSON js)
    {
        _url = js.ToString("url");
    }

    public override void PlayActivity()
    {
        ParentalControl.Create(delegate(bool success, object[] parameters)
        {
            Home.SendActivityParentalControl("launcher", success);

            if (success)
            {
                Application.OpenURL(_url);
            }
        }, null);
    }

    /// <summary>
    /// A null batch makes the base IsDownloadable false and IsDownloaded true.
    /// </summary>
    public override ResourcesMgr.BatchObject CreateBatch()
    {
        return null;
    }

    public override void Download()
    {
        Logs.SendLogInfo("Additional material activity - download", "This will never be called");
    }

    public override void UpdateDownloadStatus()
    {
        downloadStatus = DownloadStatus.READY;
    }

    /// <summary>
    /// Overridden because the base Dispose disposes GetBatch(), which is null here.
    /// </summary>
    public override void Dispose() { }
}
