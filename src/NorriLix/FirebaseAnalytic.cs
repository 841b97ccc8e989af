using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using Firebase.Analytics;

namespace NorriLix
{
    public class FirebaseAnalytic : MonoBehaviour
    {
        void Start()
        {
            Analytic.OnLogEvent += LogEvent;
        }

        void LogEvent(string name, Dictionary<string, string> dimensions)
        {
            if (dimensions != null)
            {
                // Each pair becomes its own one-parameter event. Three dimensions log the name
                // three times, and an empty dictionary logs nothing.
                foreach (KeyValuePair<string, string> entry in dimensions)
                {
                    FirebaseAnalytics.LogEvent(name, entry.Key, entry.Value);
                }
            }
            else
            {
                FirebaseAnalytics.LogEvent(name);
            }
        }
    }
}
