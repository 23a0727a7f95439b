// Stand-in for Unbiased Time: the component that gives a clock the player cannot move by changing the device time; here it is the device clock.
using System;
using UnityEngine;

public class UnbiasedTime : MonoBehaviour
{
    public DateTime UtcNow()
    {
        return DateTime.UtcNow;
    }
}
