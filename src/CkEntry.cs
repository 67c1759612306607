/*
 * Boots the game once per process. The object survives scene loads, and a static flag lets only
 * the first Awake run setup. Save handling depends on whether native code reports a cloud device,
 * and then the server config and analytics are started. The play scene loads at once on a cloud
 * device; otherwise the save-loaded callback or a three-second fallback loads it, whichever comes
 * first.
 */
using System;
using SimpleJson;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Forwards to CkTimer.Register with the calling behaviour as the last argument, where the banner
/// timers below pass null.
/// </summary>
public static class CkTimerExtensions
{
    /// <summary>
    /// 给 MonoBehaviour 挂一个计时器的快捷方法
    /// </summary>
    /// <param name="duration">持续时间（秒）</param>
    /// <param name="onComplete">完成时回调</param>
    /// <param name="onUpdate">可选，每帧进度回调（0~1）</param>
    /// <param name="isLooped">是否循环</param>
    /// <param name="useRealTime">是否用真实时间（不受 Time.timeScale 影响）</param>
    public static void AttachTimer(this MonoBehaviour behaviour,
        float duration,
        Action onComplete,
        Action<float> onUpdate = null,
        bool isLooped = false,
        bool useRealTime = false)
    {
        CkTimer.Register(duration, onComplete, onUpdate, isLooped, useRealTime, behaviour);
    }
}

public class CkEntry : MonoBehaviour
{
    static bool _hasInit;
    bool _isEnterGame;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if (_hasInit)
        {
            return;
        }
        
        _hasInit = true;
        if (CallNative.getInst.IsCloudDevice())
        {
            Debug.Log("当前为云设备环境");
            PlayerSaveManager.ClearSaveAtCloud();
        }
        else
        {
            Debug.Log("当前为本地环境");
            PlayerSaveManager.CallSaveDataFromServer();
        }
        
        CkLogicMgr.getInst.loadGameConf();

        string channel = CallNative.getInst.getChannelString();
        // 互推/bd_adscore渠道号统一
        channel = "yw_mz";
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", channel);
        
        Debug.Log("channel=" + channel);
        // The splash-ad result is read and reported two seconds after startup, not during Awake.
        Invoke("reportSplashAdResult", 2.0f);

        if (CallNative.getInst.IsCloudDevice()) // 如果是虚拟机环境就不必读档了
        {
            EnterMainGame();
            return;
        }
        
        // Both this timer and the save-loaded callback call EnterMainGame; the first to fire loads
        // the scene and the other returns early on _isEnterGame.
        Invoke("EnterMainGame", 3.0f);
        PlayerSaveManager.onPlayerDataLoaded = this.EnterMainGame;
        Debug.Log("正在读取存档");
    }

    private void Start()
    {
        
    }

    /// <summary>
    /// 上报开屏广告结果
    /// </summary>
    private void reportSplashAdResult()
    {
        CkLogicMgr.getInst.umengReportSplashAdResult();
    }

    /// <summary>
    /// 延迟2秒后再显示banner，等网络状态完全正常之后
    /// </summary>
    private void delayShowBanner()
    {
        // One-shot timer of two seconds in real time, so a changed Time.timeScale does not stretch
        // it.
        CkTimer.Register(2f, () =>
        {
            Debug.Log("delayShowBanner()");
            CallNative.getInst.showBanner(true, "");
        }, null, false, true, null);
    }
    
    /// <summary>
    /// 重复检查显示banner
    /// banner刷新以2s左右为间隔，并非超出上报频率1s一次
    /// </summary>
    private void repeatShowBanner()
    {
        // Loops every ten seconds of real time with no owner behaviour, requesting the banner
        // again each time.
        CkTimer.Register(10, () =>
        {
            Debug.Log("repeatShowBanner() ");
            CallNative.getInst.showBanner(true, "");
        }, null, true, true, null);
    }
    
    void EnterMainGame()
    {
        Debug.Log("存档加载完成，正在进入游戏");
        if (_isEnterGame)
        {
            return;
        }
        
        _isEnterGame = true;

        SceneManager.LoadScene("CKMOD_Play");
    }
}
