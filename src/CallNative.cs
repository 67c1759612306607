/*
 * Bridges Unity game code to the current Android activity for ads, saved-game requests,
 * configuration, analytics logs and app control. Most methods return a default off Android (false,
 * "", "jl" or nothing). On Android they lazily fetch the activity through UnityPlayer and call the
 * Java method of the given name on it. On a cloud device, ad readiness checks answer true without
 * asking the ad layer, and show calls either skip the ad or, for reward video, run the pending
 * NativeCallReceiver.RewardADPlayedAction at once. Ad outcomes come back later through
 * NativeCallReceiver.onNativeMsg, not from these calls. Two CkTimer handles drive the repeating
 * banner and reward cycles.
 */
using UnityEngine;
using System;

public class CallNative : CkSingleton<CallNative>
{
    /// <summary>
    /// Both handles are set together by initAndroid on first use and kept for the life of the
    /// instance; _ajo is the activity that every native call in this class targets.
    /// </summary>
    private AndroidJavaClass _ajc = null;
    private AndroidJavaObject _ajo = null;
    /// <summary>
    /// Kept so the matching Cancel methods can stop the timers the Start methods register.
    /// </summary>
    private CkTimer bannerTimer;
    private CkTimer rewardTimer;

    //是否已经检测过本地应用是否安装
    private bool _isLocalGameInstalled;

    /// <summary>
    /// Resolves the activity once; the null check on _ajc makes later calls cheap. Each method that
    /// touches _ajo calls this first, so it doesn't matter which native call runs first.
    /// </summary>
    private void initAndroid()
    {
        if (_ajc != null)
        {
            return;
        }
        _ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _ajo = _ajc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    /// <summary>
    /// 调用Android的showToast方法
    /// </summary>
    /// <param name="msg">消息</param>
    public void showToast(string msg)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        initAndroid();
        _ajo.Call("showToast", msg);
    }

    public bool isRewardVideoReady()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        initAndroid();
        // IsCloudDevice is itself a native call on the same activity and is not cached, so a cloud
        // check costs one extra call every time.
        if (IsCloudDevice())
        {
            return true; //云端环境下返回true 进入后续流程
        }
        // The Java side reports readiness as an int and only 1 counts as ready, so 0, -1 or any
        // other value reads as not ready. Both outcomes are also sent to analytics.
        int rs = _ajo.Call<int>("isRewardVideoReady");
        if (rs == 1)
            CkLogicMgr.getInst.umengReportRewardVideo("激励广告已准备好");
        else
            CkLogicMgr.getInst.umengReportRewardVideo("激励广告未准备好");
        return rs == 1;
    }

    public void showRewardVideo(string showFlag)
    {
        Debug.Log("showRewardVideo");
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        initAndroid();
        if (IsCloudDevice())
        {
            // No video plays on a cloud device. The pending reward runs at once and is cleared so
            // it can't fire again, and neither the native call nor the analytics reports below are
            // made.
            if (NativeCallReceiver.RewardADPlayedAction != null)
                NativeCallReceiver.RewardADPlayedAction();
            NativeCallReceiver.RewardADPlayedAction = null;
            return;
        }

        // This only starts the video. Its result later reaches NativeCallReceiver.onNativeMsg as a
        // rewardVideoResult, which carries a showFlag field.
        _ajo.Call("showRewardVideo", showFlag);
        CkLogicMgr.getInst.umengReportRewardVideo("请求激励广告");
        // The showFlag string is also used as the analytics event name.
        CkLogicMgr.getInst.umengEvent(showFlag);
    }

    public bool isInterstitialAdReady()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        initAndroid();
        if (IsCloudDevice())
        {
            return true; //云端环境下返回true 进入后续流程
        }
        int rs = _ajo.Call<int>("isInterstitialAdReady");
        Debug.Log("isReady " + rs);
        return rs == 1;
    }

    public void showInterstitialAd(string showFlag)
    {
        Debug.Log("showInterstitialAd:" + showFlag);
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        initAndroid();
        if (IsCloudDevice())
        {
            return; //云端环境下 不显示广告
        }
        _ajo.Call("showInterstitialAd", showFlag);
        CkLogicMgr.getInst.umengEvent(showFlag);
    }

    public bool isFullScreenAdReady()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        initAndroid();
        if (IsCloudDevice())
        {
            return true; //云端环境下返回true 进入后续流程
        }
        int rs = _ajo.Call<int>("isFullScreenAdReady");
        Debug.Log("isReady " + rs);
        return rs == 1;
    }

    public void ShowFullScreenAd(string showFlag)
    {
        Debug.Log("showFullScreenAd:" + showFlag);
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        initAndroid();
        if (IsCloudDevice())
        {
            return; //云端环境下 不显示广告
        }
        _ajo.Call("showFullScreenAd", showFlag);
        CkLogicMgr.getInst.umengEvent(showFlag);
    }

    /// <summary>
    /// Unlike showInterstitialAd, this checks readiness first and logs the request and its
    /// readiness to analytics. On a cloud device isInterstitialAdReady returns true, but
    /// showInterstitialAd then returns without showing anything.
    /// </summary>
    public void showInterAd(string showFlag)
    {
        bool isReady = isInterstitialAdReady();
        Debug.Log("showInterAd() showFlag=" + showFlag + ", isRead=" + isReady);
        CkLogicMgr.getInst.umengReportdInterAd("请求插屏广告");
        if (isReady)
            CkLogicMgr.getInst.umengReportdInterAd("插屏广告已准备好");
        else
            CkLogicMgr.getInst.umengReportdInterAd("插屏广告未准备好");
        if (isReady)
        {
            showInterstitialAd(showFlag);
        }
    }

    public bool isBannerReady()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        initAndroid();
        int rs = _ajo.Call<int>("isBannerReady");
        Debug.Log("isBannerReady " + rs);
        return rs == 1;
    }

    /// <summary>
    /// The readiness check also gates hiding: with show false, 0 is passed to the native side, but
    /// only when isBannerReady reports 1. The int that showBannerAd returns is discarded.
    /// </summary>
    private void showBannerAd(bool show, string showFlag)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }

        initAndroid();
        if (IsCloudDevice())
        {
            return; //云端环境下 不显示广告
        }
        if (!isBannerReady())
        {
            return;
        }
        _ajo.Call<int>("showBannerAd", show ? 1 : 0, showFlag);
        CkLogicMgr.getInst.umengEvent(showFlag);
    }

    public void showBanner(bool show, string showFlag)
    {
        showBannerAd(show, showFlag);
    }

    /// <summary>
    /// 从服务端读取配置
    /// </summary>
    /// <returns>配置字符串</returns>
    public string getServerConf()
    {
        string value;
        if (Application.platform == RuntimePlatform.Android)
        {
            initAndroid();
            // Any exception from the native call turns into an empty string, so callers get ""
            // both off Android and on failure.
            try
            {
                value = _ajo.Call<string>("getGameConfig");
            }
            catch (Exception)
            {
                value = "";
            }
        }
        else
        {
            return "";
        }
        return value;
    }

    public string getChannelString()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            // Off Android a fixed channel string is returned, never an empty one.
            return "jl";
        }
        initAndroid();
        return _ajo.Call<string>("getChannelString");
    }

    public bool getSplashAdResult()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        initAndroid();
        int rs = _ajo.Call<int>("splashAdSuccess");
        Debug.Log("isSuccess " + rs);
        return rs == 1;
    }

    public void callToGetGameData(string param, string actionTags)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        initAndroid();
        // This only sends the request; nothing comes back from this call.
        _ajo.Call("getGameRecord", param, actionTags);
    }

    public void saveGameDataBatch(string gameData, string actionTag)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        initAndroid();
        _ajo.Call("saveGameDataBatch", gameData, actionTag);
    }

    public void saveGameRecord(string key, string value, string actionTag)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        initAndroid();
        _ajo.Call("saveGameRecord", key, value, actionTag);
    }

    //是否有本地游戏安装
    public bool IsLocalGameInstalled()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        initAndroid();
        int rs = _ajo.Call<int>("isLocalGameInstall");
        Debug.Log("isLocalGameInstall " + (rs == 1));
        return rs == 1;
    }

    public bool IsCloudDevice()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        initAndroid();
        return _ajo.Call<int>("isCloudDevice") == 1;
    }

    public void LoginLySDK(string actionTag)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        initAndroid();
        _ajo.Call("loginLySDK", actionTag);
    }

    //通知联盟app启动生活娱乐本地游戏(local)
    public void RequestLaunchLocalGame()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        //检查本机是否有游戏app，如果没有就不用请求
        if (IsLocalGameInstalled() == false)
            return;
        
        initAndroid();
        _ajo.Call("sendOpenAppCmd");
    }

    public void ShowToast(string msg)
    {
    }

    public void CloseGame()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        initAndroid();
        _ajo.Call("closeGame");
    }

    public void StartRepeatShowBanner()
    {
        // The banner is shown at once. The callback registered with a 10-second delay logs the
        // possible banner moment, then hides and re-shows the banner to refresh it.
        showBanner(true, "");
        //我们需要在banner显示10秒钟后调用
        bannerTimer = CkTimer.Register(10f, delegate ()
        {
            ReportMayTriggerBannerAd();
            showBanner(false, "");
            showBanner(true, "");
        }, null, true, true);
    }

    public void CancelRepeatShowBanner()
    {
        if (bannerTimer != null)
            CkTimer.Cancel(bannerTimer);
        // Goes through the singleton, which is this same instance, and hides the banner even when
        // no timer was registered.
        CallNative.getInst.showBanner(false, "");
    }

    public void StartRepeatShowReward()
    {
        // The reward video is only shown while the game isn't playing. NativeCallReceiver calls
        // this method again after a "定时激励" result, which keeps the cycle going; while playing,
        // and on a cloud device where the reward is granted at once, no result comes, so the timer
        // calls it. A new cycle replaces the one before.
        CancelRepeatShowReward();
        // The delay is 60 seconds. The playing flag is read when the timer fires, not when it is
        // registered.
        rewardTimer = CkTimer.Register(60f, delegate ()
        {
            Debug.Log("repeatShowReward() ");
             if (!GameManager._intance.playing)
            {
                //瞬间的报点
                ReportMayTriggerRewardAd();
                showRewardVideo("定时激励");
            }
            if (GameManager._intance.playing || IsCloudDevice())
                StartRepeatShowReward();

        }, null, false, true);
    }

    public void CancelRepeatShowReward()
    {
        if (rewardTimer != null)
            CkTimer.Cancel(rewardTimer);
    }

    public void SetIsControlKeyInput(bool isControl)
    {
        initAndroid();
        // The flag is sent inverted: isControl true sends 0 and false sends 1.
        _ajo.Call("SetIsKeyControlledByGame", isControl ? 0 : 1);
    }

    //可能触发插屏瞬间
    public void ReportMayTriggerInterAd()
    {

        initAndroid();
        // reportLog takes a fixed event name, an ad-type code and an empty third argument. The
        // four Report methods differ only in that code.
        _ajo.Call("reportLog", "action_game_ad_op", "cp", "");
    }

    //可能触发全屏广告瞬间
    public void ReportMayTriggerFullAd()
    {

        initAndroid();
        _ajo.Call("reportLog", "action_game_ad_op", "qp", "");
    }

    //可能触发banner广告瞬间
    public void ReportMayTriggerBannerAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        initAndroid();
        _ajo.Call("reportLog", "action_game_ad_op", "banner", "");
    }

    //可能触发激励广告瞬间
    public void ReportMayTriggerRewardAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        initAndroid();
        _ajo.Call("reportLog", "action_game_ad_op", "jl", "");
    }
}
