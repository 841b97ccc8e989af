using UnityEngine;

/// <summary>
/// Holds the characters' speech balloons.
/// </summary>
public class BalloonController : Singleton<BalloonController>
{
    public Balloon balloonPete;
}
