/*
 * Decides which experiments in a JSON configuration apply to the current user; each top-level
 * field maps an experiment key to an object with "enabled", "platform", "cohorts" and "eid"
 * values. A non-sticky user qualifies when an experiment is enabled, lists the running platform or
 * none, and names the user's cohort, compared without regard to case. A sticky user qualifies only
 * for the experiment whose key matches their stored name or ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Belsadex.Bravetor.OnBoarding;

public class ExperimentController
{

    public enum ExperimentType
    {
        OnBoarding
    }

    JSON m_json;

    public ExperimentController(JSON js)
    {
        m_json = js;
    }

    public bool IsExperimentPlatform(JSON json) {
      string[] platformArray = json.ToArray<string>("platform");
      if (Application.isEditor) {
        return true;
      }
      return IsPlatform(platformArray);
    }

    /// <summary>
    /// In the editor every platform matches, and a null or empty list means all platforms.
    /// Otherwise an entry must name the running player: ["ios"] gives false on Android, while
    /// ["Google"] gives true there.
    /// </summary>
    public bool IsPlatform(string[] platformArray) {
      if (Application.isEditor) {
        return true;
      }
      if (platformArray != null && platformArray.Length > 0 ) {
        for (int i = 0 ; i < platformArray.Length ; ++i) {
          switch (platformArray[i]) {
            case "Android":
            case "android":
            case "Google":
            case "google":
            if (Application.platform == RuntimePlatform.Android) {
              return true;
            }
            break;

            case "IOS":
            case "iOS":
            case "ios":
            case "Apple":
            case "apple":
            if (Application.platform == RuntimePlatform.IPhonePlayer) {
              return true;
            }
            break;
          }
        }
        return false;
      }
      return true;
    }

    public List<JSON> GetExperimentsOfType(ExperimentType type)
    {
        List<JSON> retList = new List<JSON>();

        foreach (KeyValuePair<string, object> json in m_json.fields)
        {
            JSON aux = (JSON)json.Value;
            // The experiment's field named after the type, such as "OnBoarding", must hold that
            // same text for the experiment to be listed.
            string expType = aux.ToString(type.ToString());
            if (inExperiment(json.Key) && expType == type.ToString())
            {
                retList.Add(aux);
            }
        }

        return retList;
    }

    public bool IsInExperiment()
    {
        return RalrezoManager.GetInstance().user.ExperimentID != "baseline";
    }

    public bool inExperiment(string experiment)
    {
        if (RalrezoManager.GetInstance().user.Sticky)
        {
            return RalrezoManager.GetInstance().user.ExperimentName == experiment || RalrezoManager.GetInstance().user.ExperimentID == experiment;
        }
        JSON json = m_json.ToJSON(experiment);
        // A key with no experiment yields an empty serialized JSON and is treated as not joined.
        if (json.serialized != String.Empty && json.ToBoolean("enabled") && IsExperimentPlatform(json))
        {
            string[] cohortList = json.ToArray<string>("cohorts");
            for (int i = 0; i < cohortList.Length; ++i)
            {
                if (cohortList[i].ToLower() == RalrezoManager.GetInstance().user.cohort.ToLower()) return true;
            }
        }
        return false;
    }

    public string getExperimentName(string id)
    {
        Dictionary<string, object> fields = m_json.fields;
        foreach(KeyValuePair<string, object> pair in fields)
        {
            JSON temp = (JSON)pair.Value;
            if(temp.ToString("eid") == id)
            {
                return pair.Key;
            }
        }
        // With no matching "eid", a name is built from the ID, so "7" gives "experiment7".
        return "experiment" + id;
    }

    public JSON getExperiment(string experimentKey)
    {
        return m_json.ToJSON(experimentKey);
    }

    public JSON getRawJSON()
    {
        return m_json;
    }

    /// <summary>
    /// Returns the first enabled, platform-matching experiment that lists the user's cohort, in the
    /// dictionary's enumeration order, or null if none does; unlike inExperiment, it ignores the
    /// sticky flag.
    /// </summary>
    public JSON calculateExperimentID()
    {
        Dictionary<string, object> fields = m_json.fields;
        foreach (KeyValuePair<string, object> pair in fields)
        {
            JSON expJson = (JSON)pair.Value;
            if (expJson.ToBoolean("enabled") == false) continue;
            if (IsPlatform(expJson.ToArray<string>("platform")) == false) continue;

            string[] cohorts = expJson.ToArray<string>("cohorts");
            for (int i = 0; i < cohorts.Length; ++i)
            {
                if (cohorts[i].ToLower() == RalrezoManager.GetInstance().user.cohort.ToLower()) {
                  return expJson;
                }
            }
        }
        return null;
    }

    public JSON getUserExperiment()
    {
        return getExperiment(RalrezoManager.GetInstance().user.ExperimentName);
    }
}
