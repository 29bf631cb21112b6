/*
 * A bundle activity that also reads a letter from the top-level "letter" field, and a brush size
 * and word key from "activity_data". Downloading and playing are inherited from
 * ActivityWithBundle.
 */
using Belsadex.Bravetor.Model;
using UnityEngine;

public class ActivityTraceable : ActivityWithBundle
{
    string _letter;
    float _brushSize;
    string _wordKey;

    #region Getters

    public string Letter
    {
        get { return _letter; }
    }

    public float BrushSize
    {
        get { return _brushSize; }
    }

    public string WordKey
    {
        get { return _wordKey; }
    }

    #endregion

    public ActivityTraceable(CategoryMgr mngr) : base(mngr) { }

    protected override void FillActivity(JSON js)
    {
        base.FillActivity(js);
        _letter = js.ToString("letter");
        _brushSize = js.ToJSON("activity_data").ToFloat("brushSize");
        _wordKey = js.ToJSON("activity_data").ToString("wordKey");
    }
}
