// Stand-in for the UnbiasedTime device clock asset: the host's clock (wall time at start plus
// simulated and paused seconds).
using System;
using UnityEngine;

public class UnbiasedTime
{
    private static UnbiasedTime instance;

    public static UnbiasedTime Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UnbiasedTime();
            }
            return instance;
        }
    }

    public DateTime Now()
    {
        return Host.Now;
    }
}
