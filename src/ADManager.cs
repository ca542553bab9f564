/*
 * Wraps a rewarded-video ad SDK for one ad unit. StartUp marks the manager started, then
 * initializes the SDK, requests an ad and subscribes to the SDK's events. Callers check IsReady
 * and call ShowRewardAd. The reward comes back through the callback stored by SetADCallback, which
 * the reward event invokes. When a full load round fails, reloads are retried on a timer up to
 * three times in a row, and a successful round resets that count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ADManager : MonoBehaviour, IGameInterface
{
    public ManagerStatus Status { get; private set; }
    /// <summary>
    /// Invoked on every reward event, so SetADCallback must have stored it before any ad is shown.
    /// </summary>
    private Action ADVerifyCallback;
    private String adUnitId;
    private int reloadCount;
    ///广告传1个回调方法
    public void SetADCallback(Action callback)
    {
        ADVerifyCallback = callback;
    }

    ///广告初始化
    public void StartUp()
    {
        // Status is set before the SDK is touched, so the GameManager startup loop counts this
        // manager ready even if initialization throws.
        Status = ManagerStatus.Started;
        reloadCount = 0;
        adUnitId = "YOUR_REWARD_AD_UNIT_ID";
        Init();
        
    }

    private void Init()
    {
        try
        {
            //初始化广告位
            TradPlusAndroid.InitializeSdk(adUnitId);
            //加载广告
            TradPlusAndroid.LoadRewardedVideoPluginsForAdUnits(adUnitId);
            LoadAD();
            //初始化回调
            SetListener();
        }
        catch (Exception)
        {

        }
    }
    public void UpdateData()
    {

    }
    ///查询广告是否加载完成
    public bool IsReady()
    {
       return TradPlusAndroid.HasRewardedVideo(adUnitId);
    }

    ///播放广告
    public void ShowRewardAd()
    {
        TradPlusAndroid.ShowRewardedVideoConfirmUWSAd(adUnitId);
        TradPlusAndroid.ShowRewardedVideo(adUnitId);
    }

    ///加载广告
    public void LoadAD()
    {
        TradPlusAndroid.RequestRewardedVideo(adUnitId, true);
    }

    private void SetListener()
    {
        //视频加载完成回调
        TradPlusManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
        //视频加载失败回调
        TradPlusManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
        //视频展示回调
        TradPlusManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
        //视频点击回调
        TradPlusManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
        //视频关闭回调
        TradPlusManager.OnRewardedVideoDismissedEvent += OnRewardedVideoDismissedEvent;
        //获得奖励回调
        TradPlusManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        //全部加载结束回调
        TradPlusManager.OnRewardedVideoAllLoadedEvent += OnRewardedVideoAllLoadedEvent;
    }

    void OnRewardedVideoDismissedEvent(String str)
    {

    }
    void OnRewardedVideoReceivedRewardEvent(String str1, String str2, int num)
    {
        ///达到奖励资格
        ADVerifyCallback();
    }
    void OnRewardedVideoAllLoadedEvent(bool result, string str)
    {
        if (result)
        {
            reloadCount = 0;
            return;
        }
        // Each failed round schedules one reload 25 seconds later. After three failures in a row
        // none are scheduled, and only a successful round resets the count.
        if(reloadCount < 3)
        {
            StartCoroutine(ReloadAD());
            reloadCount++;
        }
    }

    void OnRewardedVideoLoadedEvent(String str)
    {
  
    }

    void OnRewardedVideoFailedEvent(String str1,String str2)
    {
        
    }
 

    void OnRewardedVideoShownEvent(String str1, String str2)
    {
        
    }

    void OnRewardedVideoClickedEvent(String str)
    {

    }
    private IEnumerator ReloadAD()
    {
        yield return new WaitForSeconds(25.0f);
        LoadAD();
    }

}
