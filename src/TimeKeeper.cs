/*
 * Reads Unity's unscaled time, and the time elapsed since an earlier reading.
 */
using UnityEngine;

public class TimeKeeper : Singleton<TimeKeeper>
{
    public float CurrentTimeUnscaled
    {
        get { return Time.unscaledTime; }
    }

    public float TimeSinceUnscaled(float time)
    {
        return Time.unscaledTime - time;
    }
}
