/*
 * Builds a lookup from each inspector entry's name to its UnityEvent in Awake, so an animation
 * event can pass a name string to CallEvent and fire the matching event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class AnimationEventCall : MonoBehaviour
{
    [System.Serializable]
    public struct AnimationEvent
    {
        public string name;
        public UnityEvent unityEvent;
    }

    public AnimationEvent[] events;
    private Dictionary<string, UnityEvent> m_eventsDict;

    #region Mono
    private void Awake()
    {
        m_eventsDict = new Dictionary<string, UnityEvent>();

        for (int i = 0; i < events.Length; i++)
        {
            // Dictionary.Add throws on a repeated key, so each entry name must be unique or Awake
            // fails.
            m_eventsDict.Add(events[i].name, events[i].unityEvent);
        }
    }
    #endregion

    public void CallEvent(string name)
    {
        // A name with no entry is ignored.
        if (m_eventsDict.ContainsKey(name))
        {
            m_eventsDict[name].Invoke();
        }
    }
}
