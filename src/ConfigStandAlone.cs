/*
 * Holds standalone configuration values on a MonoBehaviour singleton whose GameObject is created
 * on first access and kept across scene loads by DontDestroyOnLoad. Init copies lesson lists, the
 * first scene name, payment entries and product strings from a JSON object, keeping the defaults
 * for absent keys. IsLessonUnlocked answers from the unlocked list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConfigStandAlone : MonoBehaviour
{
    private static ConfigStandAlone _instance = null;
    /// <summary>
    /// Creates the GameObject and component the first time it is read; later reads return that same
    /// component.
    /// </summary>
    public static ConfigStandAlone instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("ConfigStandAlone");
                _instance = go.AddComponent<ConfigStandAlone>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }


    public List<string> LessonsUnlocked;
    public List<string> LessonsLocked;
    public JSON[] Payment;

    public string LoadSceneWhenLogged = string.Empty;
    
    public string IAPUnlockAllGames = string.Empty;

    public string PaymentDefaultProduct = string.Empty;

    public string MinimunVersion = string.Empty;

    private void Init(JSON saConfig)
    {
        // Both lists are replaced rather than cleared, so calling Init again does not add to
        // entries from earlier calls.
        LessonsUnlocked = new List<string>();
        LessonsLocked = new List<string>();

        var fields = saConfig.fields;

        if (fields.ContainsKey("unlockedLessons"))
        {
            string[] aux = saConfig.ToArray<string>("unlockedLessons");
            for(int i = 0; i < aux.Length; ++i)
            {
                LessonsUnlocked.Add(aux[i]);
            }
        }

        if (fields.ContainsKey("lockedLessons"))
        {
            string[] aux = saConfig.ToArray<string>("lockedLessons");
            for (int i = 0; i < aux.Length; ++i)
            {
                LessonsLocked.Add(aux[i]);
            }
        }

        if (fields.ContainsKey("firstScene"))
        {
            LoadSceneWhenLogged = saConfig.ToString("firstScene");
        }

        if (fields.ContainsKey("payment"))
        {
            Payment = saConfig.ToArray<JSON>("payment");
        }

        if (fields.ContainsKey("iapUnlockAllGames"))
        {
            IAPUnlockAllGames = saConfig.ToString("iapUnlockAllGames");
        }

        if (fields.ContainsKey("minimunVersion"))
        {
            MinimunVersion = saConfig.ToString("minimunVersion");
        }

        if (fields.ContainsKey("paymentDefaultProduct"))
        {
            // Only the "google" entry of the product object is read here, whatever the platform.
            PaymentDefaultProduct = saConfig.ToJSON("paymentDefaultProduct").ToString("google");
        }
    }

    public bool IsLessonUnlocked(string lessonID)
    {
        // Exact, case-sensitive match against the ids loaded by Init.
        return LessonsUnlocked.Contains(lessonID);
    }

}
