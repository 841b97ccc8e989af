// Stand-in for the game's cloud functions (its HTTP server), answered in-process for
// UnityWebRequest.
using System;
using UnityEngine;

public static class CloudFunctions
{
    /// <summary>
    /// The body for a GET: ".../timestamp" answers the host's time in Unix seconds; anything else
    /// is not found and answers an empty body.
    /// </summary>
    public static string Get(string url)
    {
        string path = new Uri(url).AbsolutePath;
        if (path.EndsWith("/timestamp"))
        {
            return "{\"timestamp\": " + new DateTimeOffset(Host.Now).ToUnixTimeSeconds() + "}";
        }
        return string.Empty;
    }
}
