using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class ExtensionMethods
{
    // The digits of the string as a number: "helmet_12" -> 12.
    public static int CleanInt(this string value)
    {
        return int.Parse(new Regex("[^\\d]").Replace(value, string.Empty));
    }

    public static string TimespanToMinSecs(TimeSpan time)
    {
        return string.Format("{0:00}:{1:00}", (int)time.TotalMinutes, time.Seconds);
    }

    // A random element from startIndex to the end.
    public static T RandomArrayValue<T>(this T[] array, int startIndex)
    {
        return array[UnityEngine.Random.Range(startIndex, array.Length)];
    }

    public static T RandomListValue<T>(this List<T> list, int startIndex)
    {
        return list[UnityEngine.Random.Range(startIndex, list.Count)];
    }

    // Calls action after delay seconds of scaled time.
    public static void Invoke(this MonoBehaviour behaviour, float delay, Action action)
    {
        behaviour.StartCoroutine(InvokeAfter(new WaitForSeconds(delay), action));
    }

    // Calls action after delay seconds of unscaled time.
    public static void InvokeRealtime(this MonoBehaviour behaviour, float delay, Action action)
    {
        behaviour.StartCoroutine(InvokeAfter(new WaitForSecondsRealtime(delay), action));
    }

    public static void InvokeNextFrame(this MonoBehaviour behaviour, Action action)
    {
        behaviour.StartCoroutine(InvokeAfter(null, action));
    }

    private static IEnumerator InvokeAfter(object wait, Action action)
    {
        yield return wait;
        action();
    }
}
