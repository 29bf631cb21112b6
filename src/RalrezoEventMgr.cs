/*
 * Collects analytics events in memory and sends them in batches, writing them as newline-separated
 * lines to files on disk while offline. CreateEventJSON stamps each event with user, device and
 * position fields before it is queued. Update runs each frame and either writes the queue to the
 * current log file or sends a batch, loading the oldest stored file first when it has data. A
 * batch stays in m_queueSending until the send callback clears it on success, so a failed batch
 * goes out again with the next one or is written by StoreEvents. m_sendingEvents allows one send
 * in flight at a time.
 */
using System.Collections.Generic;
using System.IO;
using Ionic.Zlib;
using static Belsadex.Bravetor.Analytics.Events;
using UnityEngine;

public class RalrezoEventMgr
{
    static string EVENTS = "events";
    static string NAME = "name";
    static string GAME = "game";
    static string TIMESTAMP = "timestamp";
    static string SESSION = "session";
    static string DATA = "data";
    static string IDFA = "idfa";
    static string IDFV = "idfv";
    static string PLATFORM = "platform";
    static string APPVERSION = "app_version";
    static string LANGUAGEVERSION = "language_version";
    static string CONFIGVERSION = "config_version";
    static string EXPERIMENT = "experiment";
    static string COHORT = "cohort";
    static string CHILDID = "child_id";
    static string USERID = "user_id";
    static string CONTEXT = "context";
    static string ANONYMOUSID = "anonymous_id";
    static string POSITION = "position";

    static string PATHFILE = "events";

    static string m_localEventsLogPath;
    static string m_localEventsLogFileName;

    /// <summary>
    /// Three queues: newly created events, the batch being sent or awaiting resend, and lines read
    /// back from a stored file.
    /// </summary>
    static Queue<JSON> m_queue = new Queue<JSON>();
    static Queue<JSON> m_queueSending = new Queue<JSON>();
    static Queue<JSON> m_oldEventsQueue = new Queue<JSON>();

    /// <summary>
    /// Compared with the current file's size before each write, so a file can pass 5,000,000 bytes
    /// by one append before the index moves on.
    /// </summary>
    static long m_totalSizeLog = 5000000;	//bytes

    static JSON m_context = null;

    /// <summary>
    /// Sequence number written into each event; it is 0 after Initialize and 1 after
    /// resetPositionEvent.
    /// </summary>
    static int m_position;
    static int m_storeFileIdx;

    static bool m_sendingEvents;

    static float m_updateTimeAcum;

    /// <summary>
    /// Both thresholds use the units Update receives. RalrezoManager passes Time.deltaTime, so
    /// these are 1 and 5 seconds.
    /// </summary>
    static int m_nextEventOpTime = 1;
    static float m_checkInternetTimeAcum;
    static int m_nextCheckInternetConnTime = 5;

    public static void Initialize()
    {
        m_updateTimeAcum = 0;
        m_checkInternetTimeAcum = 0;

        m_sendingEvents = false;
        m_position = 0;

        m_localEventsLogPath = AppController.GetPersistentDataPath() + "/" + PATHFILE;
        if (!Directory.Exists(m_localEventsLogPath))
            Directory.CreateDirectory(m_localEventsLogPath);

        string[] files = Directory.GetFiles(m_localEventsLogPath);
        if (files.Length > 0)
        {
            // The index comes from the last file GetFiles lists, and only its final character is
            // parsed: a name ending in _3 gives 3. A non-digit ending leaves the index unchanged.
            string file = files[files.Length - 1];
            try
            {
                m_storeFileIdx = int.Parse(file[file.Length - 1].ToString());
            }
            catch (System.FormatException)
            {
            }
        }

		m_localEventsLogFileName = "RalrezoEventsLog_";
    }

    public static void Update(float a_msecs)
    {
        m_updateTimeAcum += a_msecs;
        m_checkInternetTimeAcum += a_msecs;

        // Nothing happens while a send is pending, while the queue is empty, or within a second of
        // the last attempt.
        if (!m_sendingEvents && m_queue.Count > 0 && m_updateTimeAcum >= m_nextEventOpTime)
        {
            m_updateTimeAcum = 0;
            // While offline and within 5 seconds of the last send attempt, the queue is written to
            // disk. Otherwise a send is attempted, even if NetworkMgr reports offline.
            if (!(NetworkMgr.GetInstance().HasInternetConnection()) && m_checkInternetTimeAcum < m_nextCheckInternetConnTime)
            {
                StoreEvents();
            }
            else
            {
                m_checkInternetTimeAcum = 0;
                if (HasOldEventsToSend())
                {
                    // Loading a stored file makes GetEventsJSON send only those old lines, leaving
                    // m_queue for a later tick.
                    EnqueueFile();
                }
                JSON json = GetEventsJSON();

                m_sendingEvents = true;
                SendEvent(json.serialized, EventSent);
            }
        }
    }

    /// <summary>
    /// Writes both pending queues to disk at once, regardless of the timers or a send in flight.
    /// </summary>
    public static void ForceSave()
    {
        StoreEvents();
    }

    public static void SendEvent(string json, onResultRequest callBack, int numRetries = 3)
    {
        RalrezoAPI.getInstance().SendEvent(json, callBack, numRetries);
    }

    public static JSON CreateEventJSON(string name, Dictionary<string, object> parameters, bool incPosition)
    {
        JSON data = new JSON();
        data[DATA] = parameters;

        JSON eventJson = new JSON();
        User user = RalrezoManager.GetInstance().user;

        eventJson[NAME] = name;
        eventJson[GAME] = ContextAPI.game;
        eventJson[TIMESTAMP] = ExtendedMethods.GetUnixTimestamp(ExtendedMethods.TimeMeasure.Second, true);
        // The parameters are wrapped under "data" and serialized, so the event's data field is a
        // string holding {"data": parameters}.
        eventJson[DATA] = data.serialized;
		eventJson[IDFA] = ContextAPI.idfa;
		eventJson[IDFV] = ContextAPI.idfv;

        eventJson[PLATFORM] = Belsadex.Bravetor.Analytics.Utils.GetPlatform();
        eventJson[APPVERSION] = ContextAPI.versionCode;
        eventJson[LANGUAGEVERSION] = Localization.version;
        eventJson[CONFIGVERSION] = ConfigJSONReader.Version;

        eventJson[EXPERIMENT] = user.ExperimentID;
        eventJson[COHORT] = user.cohort;
        eventJson[SESSION] = user.sessionID;
        eventJson[POSITION] = m_position;

        // The event gets the current value, and the counter moves only when incPosition is true.
        // Starting from 1, an incrementing event gets 1, a non-incrementing one gets 2, and the
        // next incrementing one also gets 2.
        if (incPosition) m_position++;

        // An event carries either anonymous_id or user_id, not both.
        if (user.anonym)
        {
            eventJson[ANONYMOUSID] = user.anonymousID;
        }
        else
        {
            eventJson[USERID] = user.id;
        }

        if (user.hasChildren())
        {
            eventJson[CHILDID] = user.getCurrentChild().id;
        }

        eventJson[CONTEXT] = GetContext().serialized;

        return eventJson;
    }

    public static void EnqueueEvent(string name, Dictionary<string, object> parameters, bool incPosition)
    {
        m_queue.Enqueue(CreateEventJSON(name, parameters, incPosition));
    }

    public static void EnqueueEvent(JSON json)
    {
        m_queue.Enqueue(json);
    }

    public static void resetPositionEvent()
    {
        // Set to 1 rather than the 0 that Initialize uses; startSession calls this for each new
        // session.
        m_position = 1;
    }

    private static bool HasOldEventsToSend()
    {
        try
        {
            string[] fileEntries = Directory.GetFiles(m_localEventsLogPath);
            if (fileEntries.Length > 0)
            {
                // Only the first listed file is checked and loaded; other files wait for later
                // batches.
                FileInfo fileInfo = new FileInfo(fileEntries[0]);

                long sizeFile = fileInfo.Length;
                if (sizeFile > 0)
                {
                    return true;
                }
            }
        }
        catch (System.IO.IOException)
        {
            return false;
        }
        return false;
    }

    private static void EnqueueFile()
    {
        try
        {
            string[] fileEntries = Directory.GetFiles(m_localEventsLogPath);
            if (fileEntries.Length > 0)
            {
                // Each line becomes one event holding its raw serialized text. The file is then
                // deleted, so these lines live only in memory until they are sent or stored again.
                var lines = File.ReadAllLines(fileEntries[0]);
                foreach (string line in lines)
                {
                    JSON obj = new JSON();
                    obj.serialized = line;
                    m_oldEventsQueue.Enqueue(obj);
                }
                File.Delete(fileEntries[0]);
            }
        }
        catch (System.IO.IOException)
        {

        }
    }

    private static void EventSent(bool result, string response, int[] errors)
    {
        // On failure m_queueSending is kept, so its events go out again with the next batch or are
        // written by StoreEvents.
        m_sendingEvents = false;
        if (!result)
        {
            return;
        }
        if (m_queueSending.Count > 0)
        {
            m_queueSending.Clear();
        }
    }

    private static void StoreEvents()
    {
        string stringToAppend = string.Empty;

        try
        {
            // In-flight or failed events are written ahead of new ones, keeping their order in the
            // file.
            while (m_queueSending.Count > 0)
            {
                JSON json = m_queueSending.Dequeue();
                stringToAppend += json.serialized + "\n";
            }

            while (m_queue.Count > 0)
            {
                JSON json = m_queue.Dequeue();
                stringToAppend += json.serialized + "\n";
            }

            
        }
        catch (System.Exception e)
        {
            DebugSystem.LogError("There was an error storing events in local file", e.Message);
        }

        // Once the current file is over the limit, writes move to a file with the next index, for
        // example RalrezoEventsLog_0 to RalrezoEventsLog_1.
        if (GetSize() > m_totalSizeLog)
        {
            m_storeFileIdx++;
        }

        string ralrezoEventsLogFile = GetLocalEventFilePath();
        if (File.Exists(ralrezoEventsLogFile))
        {
            File.AppendAllText(ralrezoEventsLogFile, stringToAppend);
        }
        else
        {
            File.WriteAllText(ralrezoEventsLogFile, stringToAppend);
        }

        m_queue.Clear();
    }

    static string GetLocalEventFilePath()
    {
        return m_localEventsLogPath + "/" + m_localEventsLogFileName + m_storeFileIdx.ToString();
    }

    static long GetSize()
    {
        long sizeFile = 0;
        try
        {
            string ralrezoEventsLogFile = GetLocalEventFilePath();

            if (File.Exists(ralrezoEventsLogFile))
            {
                FileInfo fileInfo = new FileInfo(ralrezoEventsLogFile);
                sizeFile = fileInfo.Length;
            }


        }
        catch (System.IO.IOException)
        {
            // An IO error is treated as size 0, so the current file keeps being used.
            return 0;
        }
        return sizeFile;
    }

    private static JSON GetEventsJSON()
    {
        JSON eventsData = new JSON();
        // Stored and new events are not mixed: when stored lines are pending, only they join
        // m_queueSending this time.
        if (m_oldEventsQueue.Count > 0)
        {
            while (m_oldEventsQueue.Count > 0)
            {
                m_queueSending.Enqueue(m_oldEventsQueue.Dequeue());
            }
        }
        else
        {
            while (m_queue.Count > 0)
            {
                m_queueSending.Enqueue(m_queue.Dequeue());
            }
        }
        // The payload is taken from m_queueSending, so it holds the same events as the in-flight
        // copy, including any left there by a failed send.
        eventsData[EVENTS] = m_queueSending.ToArray();
        return eventsData;
    }

    static JSON GetContext()
    {
        // Built on first use and reused by every later event until ResetContext replaces it.
        if (m_context == null)
        {
            m_context = GenerateEventContext();
        }
        return m_context;
    }

    public static void ResetContext()
    {
        m_context = GenerateEventContext();
    }

    /// <summary>
    /// Snapshot of locale, app name, version and build, device identifiers and OS, serialized into
    /// each event's context field.
    /// </summary>
    static JSON GenerateEventContext()
    {
        JSON context = new JSON();
		context["locale"] = Localization.appLocale;

        JSON app = new JSON();
        app["name"] = Config.StandaloneData.standalone.visibleAppName;
        app["version"] = ContextAPI.versionCode;
        app["build"] = ContextAPI.compilationNumber;

        context["app"] = app;

        JSON device = new JSON();
        device["id"] = ContextAPI.deviceID;
        device["model"] = ContextAPI.deviceModel;
        device["name"] = ContextAPI.deviceName;
        device["type"] = ContextAPI.deviceType.ToString();

        context["device"] = device;

        JSON os = new JSON();
        os["name"] = ContextAPI.os;
        os["version"] = ExtMethods.GetPlatformVersion();

        context["os"] = os;

        return context;
    }
}
