// Stand-in for the TradPlus ad SDK (TradPlusAndroid, TradPlusManager): no ad service is rebuilt and
// no ad is ever loaded. A request fails on a later frame, unless a test's own call marks one loaded.
using System;
using UnityEngine;

public static class TradPlusAndroid
{
    private static bool loaded;

    /// <summary>Stand-in only, for a test's own call: an ad is loaded and ready to show.</summary>
    public static void MarkAdLoaded()
    {
        loaded = true;
    }

    /// <summary>Stand-in only: how many ad requests the game made.</summary>
    public static int RequestCount { get; private set; }

    /// <summary>Stand-in only: no ad is loaded, for a new start in the same process.</summary>
    public static void Reset()
    {
        loaded = false;
        RequestCount = 0;
    }

    public static void InitializeSdk(string adUnitId)
    {
    }

    public static void LoadRewardedVideoPluginsForAdUnits(string adUnitId)
    {
    }

    /// <summary>Answers on a later frame through OnRewardedVideoAllLoadedEvent: no fill unless a test loaded an ad.</summary>
    public static void RequestRewardedVideo(string adUnitId, bool autoLoad)
    {
        RequestCount++;
        Engine.NextFrame.Add(() =>
        {
            if (loaded)
                TradPlusManager.RaiseLoaded(adUnitId);
            TradPlusManager.RaiseAllLoaded(loaded, adUnitId);
        });
    }

    public static bool HasRewardedVideo(string adUnitId)
    {
        return loaded;
    }

    public static void ShowRewardedVideoConfirmUWSAd(string adUnitId)
    {
    }

    /// <summary>Showing a loaded ad rewards it once.</summary>
    public static void ShowRewardedVideo(string adUnitId)
    {
        if (!loaded)
            return;
        loaded = false;
        TradPlusManager.RaiseReward(adUnitId);
    }
}

public static class TradPlusManager
{
    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string, string> OnRewardedVideoShownEvent;
    public static event Action<string> OnRewardedVideoClickedEvent;
    public static event Action<string> OnRewardedVideoDismissedEvent;
    public static event Action<string, string, int> OnRewardedVideoReceivedRewardEvent;
    public static event Action<bool, string> OnRewardedVideoAllLoadedEvent;

    internal static void RaiseLoaded(string adUnitId)
    {
        OnRewardedVideoLoadedEvent?.Invoke(adUnitId);
    }

    internal static void RaiseAllLoaded(bool result, string adUnitId)
    {
        if (!result)
            OnRewardedVideoFailedEvent?.Invoke(adUnitId, "no fill");
        OnRewardedVideoAllLoadedEvent?.Invoke(result, adUnitId);
    }

    internal static void RaiseReward(string adUnitId)
    {
        OnRewardedVideoShownEvent?.Invoke(adUnitId, "");
        OnRewardedVideoReceivedRewardEvent?.Invoke(adUnitId, "reward", 1);
        OnRewardedVideoDismissedEvent?.Invoke(adUnitId);
    }

    /// <summary>Stand-in only: drops every listener, for a new start in the same process.</summary>
    public static void Reset()
    {
        OnRewardedVideoLoadedEvent = null;
        OnRewardedVideoFailedEvent = null;
        OnRewardedVideoShownEvent = null;
        OnRewardedVideoClickedEvent = null;
        OnRewardedVideoDismissedEvent = null;
        OnRewardedVideoReceivedRewardEvent = null;
        OnRewardedVideoAllLoadedEvent = null;
    }
}
