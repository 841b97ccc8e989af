/*
 * Forwards each Analytic event to Facebook app events, copying the string dimensions into an
 * object dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using Facebook.Unity;

namespace NorriLix
{
    public class FacebookAnalytic : MonoBehaviour
    {
        void Start()
        {
            Analytic.OnLogEvent += LogEvent;
        }

        void LogEvent(string name, Dictionary<string, string> dimensions)
        {
            // Events raised before the SDK is initialized are dropped, not queued.
            if (FB.IsInitialized)
            {
                // Null dimensions are passed on as null parameters.
                Dictionary<string, object> param = null;

                if (dimensions != null)
                {
                    param = new Dictionary<string, object>();
                    foreach (KeyValuePair<string, string> entry in dimensions)
                    {
                        param.Add(entry.Key, entry.Value);
                    }
                }

                // The event is logged with a value of 0.
                FB.LogAppEvent(name, 0, param);
            }
        }
    }
}
