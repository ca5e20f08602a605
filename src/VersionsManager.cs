/*
 * Records which app version ran before this launch: previousVersion comes from the key cv, or
 * equals the current version when no key is saved. The current version is written to cv whenever
 * the app loses focus, so the next launch reads it as previous.
 */
using System;
using UnityEngine;
using System.Collections;
using Action = System.Action;
using IEnumerator = System.Collections.IEnumerator;
using Version = System.Version;
using UniArmy;
using Managers;

public class VersionsManager : Manager
{

    public static string previousVersion;
    public static string currentVersion;

    public override void Init()
    {
        base.Init();

        previousVersion = Storage.HasKey("cv") ? Storage.GetString("cv") : Application.version;
        currentVersion = Application.version;

        FocusManager.onFocusChanged += (focus) => { if (!focus) Storage.SetString("cv", Application.version); };

        OnInitComplete();
    }

    private static Action<bool> onVersionCheck;
}
