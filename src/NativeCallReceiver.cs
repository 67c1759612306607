/*
 * Receives JSON messages from the Android side in onNativeMsg and routes them by their msgType
 * field. Reward and interstitial results are logged to analytics by error code, and saved game
 * data is handed to PlayerSaveManager.LoadDataFromCloud. A reward result also decides whether the
 * static one-shot RewardADPlayedAction runs. Every path that runs that action clears it
 * afterwards.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;
using static PlayerSaveManager;
using SimpleJson;

public class NativeCallReceiver : MonoBehaviour {
    public static Action RewardADPlayedAction;

    // Use this for initialization
    void Start () {
        // Keeps the receiver alive across scene loads so native messages still find it.
        DontDestroyOnLoad(gameObject);
    }

    //安卓会调这个方法 传消息
    public void onNativeMsg(string msg) {
        Debug.Log("onNativeMsg() " + msg);
        var d = (IDictionary<string, object>)SimpleJson.SimpleJson.DeserializeObject(msg);
        var msgType = d["msgType"] as string;
        Debug.Log("onNativeMsg() " + msgType);
        if (msgType == "rewardVideoResult") //激励广告奖励回调
        {
            // An error of 0 means success. Any other code goes into the failure message; for
            // example, error 3 logs "激励广告播放失败(3)".
            int resultCode = Convert.ToInt32(d["error"]);
            if (resultCode == 0)
                CkLogicMgr.getInst.umengReportRewardVideo("激励广告播放成功");
            else
                CkLogicMgr.getInst.umengReportRewardVideo("激励广告播放失败(" + resultCode + ")");
        }
        else if (msgType == "interstitialResult")  //插屏广告奖励回调
        {
            int resultCode = Convert.ToInt32(d["error"]);
            if (resultCode == 0)
                CkLogicMgr.getInst.umengReportdInterAd("插屏广告播放成功");
            else
                CkLogicMgr.getInst.umengReportdInterAd("插屏广告播放失败(" + resultCode + ")");
        }

        if (msgType == "gameSaveData")
        {
            int resultCode = Convert.ToInt32(d["error"]);
            if (resultCode == 0)
            {
                //处理本地服务器数据逻辑
                PlayerSaveManager.LoadDataFromCloud(Convert.ToString(d["gameData"]));
            }
            else
            {
                Debug.Log("获取存档失败");
            }
        }

        // The reward action runs only for a video watched to its reward; a failed or skipped one
        // drops it, so it can't fire on a later ad.
        if (msgType == "rewardVideoResult")
        {
            var showFlag = d["showFlag"] as string;
            int isReward = Convert.ToInt32(d["isReward"]);

            if (Convert.ToInt32(d["error"]) == 0 && isReward == 1)
                onRewardADPlayed();
            else
                RewardADPlayedAction = null;

            // A result for the timed reward video restarts CallNative's 60-second reward timer,
            // which keeps that cycle running whether or not the video paid out.
            if (showFlag == "定时激励")       //视频广告播放完毕
            {
                CallNative.getInst.StartRepeatShowReward();
            }
        }
    }


    public void onRewardADPlayed()
    {
        if (RewardADPlayedAction != null)
            RewardADPlayedAction();
        RewardADPlayedAction = null;
    }
}
