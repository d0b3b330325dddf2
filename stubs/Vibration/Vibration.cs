// Stand-in for the device vibration plugin: each vibration is recorded in Vibration.Recorded (its
// length in milliseconds) and logged.
using System.Collections.Generic;
using UnityEngine;

public static class Vibration
{
    public static List<long> Recorded = new List<long>();

    public static void Vibrate(long milliseconds)
    {
        Recorded.Add(milliseconds);
        Debug.Log("Vibration.Vibrate " + milliseconds);
    }
}
