/*
 * Forwards each Analytic event to Firebase Analytics and turns every dimension pair into a string
 * parameter.
 */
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
            // Events raised before Start has subscribed are not received.
            Analytic.OnLogEvent += LogEvent;
        }

        void LogEvent(string name, Dictionary<string, string> dimensions)
        {
            if (dimensions != null)
            {
                // One event with a parameter for each pair, also when there are none.
                List<Parameter> parameters = new List<Parameter>();
                foreach (KeyValuePair<string, string> entry in dimensions)
                {
                    parameters.Add(new Parameter(entry.Key, entry.Value));
                }
                FirebaseAnalytics.LogEvent(name, parameters.ToArray());
            }
            else
            {
                // Null dimensions log the event by its name alone.
                FirebaseAnalytics.LogEvent(name);
            }
        }
    }
}
