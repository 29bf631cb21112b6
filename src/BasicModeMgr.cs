/*
 * Limits how many activities a basic-mode player can count within a window of days, and keeps the
 * count and the window start in PlayerPrefs. Start loads or creates the saved state, then reads
 * the limit, window length and minimum play time from the "basicMode" config. AddActivityPlayed
 * adds to the count, and CanPlayActivity checks it after CheckLimit has had a chance to reset an
 * expired window.
 */
using System;
using static Belsadex.Bravetor.Analytics.Events;
using UnityEngine;

public class BasicModeMgr : ILogicMgr {

    public static BasicModeMgr GetInstance()
    {
        return AppMgr.GetInstance().GetBasicModeMgr();
    }

    int m_daysForReset = 1;
    long m_resetedAtTimeStamp;
    float m_limitTimePlayed = 5f;
    int m_activitiesPlayed = 0;
    int m_activityLimit;

    /// <summary>
    /// Call this before the other methods, because m_activityLimit stays 0 until GetJSONValues
    /// runs.
    /// </summary>
    public override void Start() {
        string _stamp = PlayerPrefs.GetString("BASIC_MODE_RESETED_AT");
        if (!string.IsNullOrEmpty(_stamp)) {
            m_resetedAtTimeStamp = long.Parse(_stamp);   
            m_activitiesPlayed = PlayerPrefs.GetInt("BASIC_MODE_ACTIVITIES_PLAYED");
        }
        else {
            m_resetedAtTimeStamp = GetZeroHourUTC();
            PlayerPrefs.SetInt("BASIC_MODE_ACTIVITIES_PLAYED", 0);
            PlayerPrefs.SetString("BASIC_MODE_RESETED_AT", GetZeroHourUTC().ToString());
            PlayerPrefs.Save();
        }
        GetJSONValues ();
    }

    public void AddActivityPlayed (float timePlayed) {
        // The test is strict, so a session exactly as long as the limit is not counted.
        if (timePlayed > m_limitTimePlayed) {
            m_activitiesPlayed += 1;
            PlayerPrefs.SetInt("BASIC_MODE_ACTIVITIES_PLAYED", m_activitiesPlayed);
            PlayerPrefs.Save();
        }
    }

    public bool CanPlayActivity() {
        CheckLimit();
        return m_activitiesPlayed < m_activityLimit;
    }

    private void GetJSONValues () {
        JSON _basic_mode_json = ConfigJSONReader.getFeature("basicMode");
        m_activityLimit = _basic_mode_json.ToInt("activities");
        m_daysForReset = _basic_mode_json.ToInt("days");
        m_limitTimePlayed = _basic_mode_json.ToFloat("limitTime");
    }

    private void CheckLimit() {
        // The window is only checked once the limit has been reached, so a player under the limit
        // never gets a reset.
        if (m_activitiesPlayed >= m_activityLimit) {
            long _currentStamp = ExtendedMethods.DateToTimeStamp(DateTime.UtcNow);
            long _difference = _currentStamp - m_resetedAtTimeStamp;
            // For example, days = 1 gives 86400 seconds, measured from the stored midnight.
            if (_difference >= m_daysForReset * 24 * 60 * 60) {
                m_activitiesPlayed = 0;
                m_resetedAtTimeStamp = GetZeroHourUTC();
                PlayerPrefs.SetInt("BASIC_MODE_ACTIVITIES_PLAYED", m_activitiesPlayed);
                PlayerPrefs.SetString("BASIC_MODE_RESETED_AT", GetZeroHourUTC().ToString());
                PlayerPrefs.Save();
            }
        }
    }

    private long GetZeroHourUTC () {
        long _currentStamp = ExtendedMethods.DateToTimeStamp(DateTime.UtcNow);
        int _hours = DateTime.UtcNow.Hour * 60 * 60;
        int _minutes = DateTime.UtcNow.Minute * 60;
        int _seconds = DateTime.UtcNow.Second;
        // For example, at 13:05:20 UTC this subtracts 47120 seconds to reach that day's midnight.
        return _currentStamp - _hours - _minutes - _seconds;
    }
}
