// Stand-in for the game's cloud functions (its HTTP server), answered in-process for
// UnityWebRequest.
using System;
using UnityEngine;

public static class CloudFunctions
{
    // Set by a test: the server can't be reached.
    public static bool Unreachable;

    /// <summary>
    /// The body for a GET: ".../timestamp" answers the host's time in Unix seconds; anything else
    /// is not found: null.
    /// </summary>
    public static string Get(string url)
    {
        string path = new Uri(url).AbsolutePath;
        if (path.EndsWith("/timestamp"))
        {
            return "{\"timestamp\": " + new DateTimeOffset(Host.Now).ToUnixTimeSeconds() + "}";
        }
        return null;
    }
}
