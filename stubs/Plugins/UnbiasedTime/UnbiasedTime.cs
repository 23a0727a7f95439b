// Stand-in for Unbiased Time: the component that gives a clock the player cannot move by changing the device time; here it is the device clock.
using System;
using UnityEngine;

public class UnbiasedTime : MonoBehaviour
{
    /// <summary>How far the device's clock has gone on past the real one: the time the player waited (the Player's `wait`).</summary>
    public static TimeSpan Waited;

    public DateTime UtcNow()
    {
        return DateTime.UtcNow + Waited;
    }
}
