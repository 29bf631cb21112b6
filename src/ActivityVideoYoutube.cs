/*
 * A streamed YouTube video: Fill stores the "url" field, and playing loads the "VideoYoutube"
 * scene. Nothing is downloaded, the batch is empty, and UpdateDownloadStatus reports the video as
 * ready for streaming. GetVideoId pulls the "v" query parameter from the stored URL.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ActivityVideoYoutube : ActivityInterface
{
    string m_url;

    public ActivityVideoYoutube(CategoryMgr mngr) : base(mngr) { }

    public override void PlayActivity()
    {
        ActivityRuntimeData.Create();
        WaitScreen.Show();
        SceneManager.LoadScene("VideoYoutube");
    }

    public override void Download() {}

	/// <summary>
	/// An empty rather than null batch, so the base IsDownloadable returns true.
	/// </summary>
	public override ResourcesMgr.BatchObject CreateBatch()
	{
		return ResourcesMgr.instance.CreateBatch();
	}

	public override void UpdateDownloadStatus()
	{
		downloadStatus = DownloadStatus.READY_FOR_STREAMING;
	}

	public string GetUrl()
	{
		return m_url;
	}

    /// <summary>
    /// Example: "...watch?v=abc&amp;t=5" gives "abc". A URL without a "v" parameter gives null.
    /// </summary>
    public string GetVideoId()
    {
        var uriParameters = GetQueryParameters(m_url);
        string videoId;
        uriParameters.TryGetValue("v", out videoId);
        return videoId;
    }
	
	protected override void FillActivity(JSON js)
	{
        m_url = js.ToString("url");
    }

    /// <summary>
    /// Splits the text after the first '?' on '&amp;' and then on '='. Pieces without exactly one
    /// '=' are skipped, values are not URL-decoded, and a repeated key makes Dictionary.Add throw.
    /// </summary>
    private Dictionary<string, string> GetQueryParameters(string url)
    {
        Dictionary<string, string> res = new Dictionary<string, string>();
        if (url.IndexOf('?')!=-1)
        {
            string uri = url.Substring(url.IndexOf('?') + 1);
            string[] aux = uri.Split('&');
            for (int i = 0; i < aux.Length; i++)
            {
                var value = aux[i].Split('=');
                if (value.Length == 2)
                {
                    res.Add(value[0], value[1]);
                }
            }
        }
        return res;
    }
}
