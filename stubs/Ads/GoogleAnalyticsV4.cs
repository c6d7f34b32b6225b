// Stand-in for Google's analytics plugin (GoogleAnalyticsV4). The first one sets instance in its
// Awake and is kept across scenes; a later copy removes itself. Events are printed.
using System;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public static GoogleAnalyticsV4 instance;

    void Awake()
    {
        if (instance)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Console.WriteLine("GA event \"" + eventCategory + "\" " + eventAction + " " + eventLabel + " " + value);
    }
}
