/*
 * Helpers that turn a float count of seconds into a TimeSpan and format it as minutes, seconds and
 * hundredths.
 */
using System;
using UnityEngine;

public static class TimeSpanExtensions
{
    /// <summary>
    /// The input is seconds: 1.5 gives 1500 ms.
    /// </summary>
    public static TimeSpan ToTimeSpanFromSeconds( this float value )
    {
        return TimeSpan.FromMilliseconds( value * 1000f );        
    }

    public static string ToStringMMSSMM( this TimeSpan value )
    {
        // Hours are dropped and milliseconds are cut to hundredths: 75.5 seconds prints 01:15.50.
        return string.Format( "{0:00}:{1:00}.{2:00}", value.Minutes, value.Seconds, value.Milliseconds / 10 );
    }
}
