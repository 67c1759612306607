/*
 * Holds the game config and sends analytics events. loadGameConf replaces the default GameConf
 * with one parsed from the JSON string that native code supplies, and getGameConf hands the
 * current object to callers such as the level-finish ad logic. Each report method writes its
 * arguments into the single dictionary built for that event in the constructor and sends it, so
 * the same object is reused on every call and always carries the same keys. Per-level failure
 * counts are kept through PlayerSaveManager under a key built from LEVEL_FAILED_TIMES and the
 * level number.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;

public class CkLogicMgr : CkSingleton<CkLogicMgr>
{
    /// <summary>
    /// These defaults apply until a non-empty native config is parsed; levelWinAdd, levelLoseAdd
    /// and levelAdMax decide how often LevelFinishAdLogic shows an interstitial.
    /// </summary>
    [Serializable]
    public class GameConf
    {
        public int version = 0;
        public string mobgi_appKey = null;
        public int noAdUntilLevel = 3;
        public float levelAdMax = 4.9f;
        public float levelLoseAdd = 1.5f; // 失败增加的值
        public float levelWinAdd = 2f; // 成功增加的值
    }

    /// <summary>
    /// Prefix joined with the level number, so level 3 is stored as levelFailedTimes3.
    /// </summary>
    public static string LEVEL_FAILED_TIMES = "levelFailedTimes";
        
    GameConf _gameConf;
    Dictionary<string, string> umengReportRewardVideoDict;
    Dictionary<string, string> umengReportInterAdDict;
    Dictionary<string, string> umengReportSplashAdDict;
    Dictionary<string, string> umengReportLevelPassedDict;
    Dictionary<string, string> umengReportUnlockCharacterDict;
    Dictionary<string, string> umengReportUnlockCrystalDict;
    Dictionary<string, string> umengReportUseItemDict;
    Dictionary<string, string> umengReportLevelFailedDict;
    Dictionary<string, string> umengReportWatchAdForCrystalDict;
    Dictionary<string, string> umengReportWatchAdForCharacterDict;     
    Dictionary<string, string> umengReportLevelReviveDict;
    Dictionary<string, string> umengReportLevelRestartDict;
    
    public CkLogicMgr()
    {
        _gameConf = new GameConf();

        // Each dictionary is created once and reused; every report method below overwrites all of
        // its keys before sending, so the "-" values only stand until that event is first
        // reported.
        umengReportRewardVideoDict = new Dictionary<string, string> {
            { "values", "-" }
        };
        
        umengReportInterAdDict = new Dictionary<string, string> {
            { "values", "-" }
        };

        umengReportSplashAdDict = new Dictionary<string, string> {
            { "values", "-" }
        };

        umengReportLevelPassedDict = new Dictionary<string, string> {
            { "sumUp", "-" },
            { "map", "-" },
        };

        umengReportUnlockCharacterDict = new Dictionary<string, string> {
            { "sumUp", "-" },
            { "characterId", "-" },
            { "rewardType", "-" },
        };

        umengReportUnlockCrystalDict = new Dictionary<string, string> {
            { "values", "-" }
        };

        umengReportUseItemDict = new Dictionary<string, string> {
            { "sumUp", "-" },
            { "itemName", "-" },
            { "rewardType", "-" },
        };

        umengReportLevelFailedDict = new Dictionary<string, string> {
            { "sumUp", "-" },
            { "map", "-" },
        };

        umengReportWatchAdForCrystalDict = new Dictionary<string, string> {
            { "sumUp", "-" },
            { "crystal", "-" },
            { "watchCount", "-" },
        };

        umengReportWatchAdForCharacterDict = new Dictionary<string, string> {
            { "sumUp", "-" },
            { "character", "-" },
            { "watchCount", "-" },
        };

        umengReportLevelReviveDict = new Dictionary<string, string> {
            { "sumUp", "-" },
            { "map", "-" },
        };

        umengReportLevelRestartDict = new Dictionary<string, string> {
            { "sumUp", "-" },
            { "map", "-" },
        };
    }

    /// <summary>
    /// 清除全部本地存储数据
    /// </summary>
    public void clearAllLocalData()
    {
        PlayerPrefs.DeleteAll();
        return;
    }
        
    /// <summary>
    /// 获取关卡的失败次数
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int getLevelFailedTimes(int level)
    {
        return PlayerSaveManager.GetInt(LEVEL_FAILED_TIMES + level, 0);
    }

    public void onLevelFailed(int level)
    {
        // Read, add one and write back: a level never failed starts at the default 0 and is stored
        // as 1.
        int failedTimes = getLevelFailedTimes(level);
        failedTimes += 1;
        PlayerSaveManager.SetInt(LEVEL_FAILED_TIMES + level, failedTimes);

        // PlayerPrefs.Save writes pending preference changes to disk right away instead of waiting
        // for the application to quit.
        PlayerPrefs.Save();
    }

    public int getLastWinLevel()
    {
        return 0;
    }

    public GameConf getGameConf()
    {
        return _gameConf;
    }

    /// <summary>
    /// 从iOS/Android原生读取ServerConf.txt配置信息
    /// </summary>
    public void loadGameConf()
    {
        string serverConf = CallNative.getInst.getServerConf();
        // An empty string keeps the config already in _gameConf, which at startup holds the
        // constructor's defaults.
        if (serverConf.Length == 0)
        {
            return;
        }
        
        // The parsed object replaces _gameConf outright, so a GameConf reference taken from
        // getGameConf before this call keeps the old values; LevelFinishAdLogic fetches it again
        // on every call.
        _gameConf = SimpleJson.SimpleJson.DeserializeObject<GameConf>(serverConf);
    }

    /// <summary>
    /// 在友盟上报事件
    /// </summary>
    /// <param name="eventId"></param>
    public void umengEvent(string eventId)
    {
        Umeng.Analytics.Event(eventId);
    }

    public void umengReportRewardVideo(string strValue)
    {
        umengReportRewardVideoDict["values"] = strValue;
        Umeng.Analytics.Event("rewardVideo", umengReportRewardVideoDict);
    }
    
    public void umengReportdInterAd(string strValue)
    {
        umengReportInterAdDict["values"] = strValue;
        Umeng.Analytics.Event("interAd", umengReportInterAdDict);
    }

    public void umengReportSplashAdResult()
    {
        // Asks native code at call time whether the splash ad showed; CkEntry calls this two
        // seconds after startup, so the answer reflects that moment.
        bool success = CallNative.getInst.getSplashAdResult();
        string strValue = success ? "显示开屏广告成功" : "显示开屏广告失败";
        Debug.Log("repotSplashAd, success=" + success);
        umengReportSplashAdDict["values"] = strValue;
        Umeng.Analytics.Event("splashAd", umengReportSplashAdDict);
    }

    /// <summary>
    /// 上报关卡完成信息
    /// </summary>
    /// <param name="display_map"></param>
    /// <param name="display_level"></param>
    /// <param name="display_section"></param>
    public void umengReportLevelPass(int display_map, int display_level, int display_section)
    {
        // Map 2, level 5, section 1 gives sumUp "2-5-1" and map "2", so results can be grouped
        // either by map or by exact level.
        umengReportLevelPassedDict["sumUp"] = string.Format("{0}-{1}-{2}", display_map, display_level, display_section);
        umengReportLevelPassedDict["map"] = display_map.ToString();
        Umeng.Analytics.Event("levelPassed", umengReportLevelPassedDict);
    }

    /// <summary>
    /// 解锁角色原因统计
    /// </summary>
    /// <param name="characterId"></param>
    /// <param name="isAdReward"></param>
    public void umengReportUnlockCharacter(int characterId, bool isAdReward)
    {
        // Any reward that is not an ad gets the crystal-purchase label; character 7 unlocked by an
        // ad gives a sumUp of 7, a dash and the ad-reward label.
        string rewardType = isAdReward ? "广告奖励" : "水晶购买";
        umengReportUnlockCharacterDict["sumUp"] = string.Format("{0}-{1}", characterId, rewardType);
        umengReportUnlockCharacterDict["characterId"] = characterId.ToString();
        umengReportUnlockCharacterDict["rewardType"] = rewardType;
        Umeng.Analytics.Event("unlockCharacter", umengReportUnlockCharacterDict);
    }

    /// <summary>
    /// 获取水晶类2，可唯一确定的获取原因目前暂不统计
    /// </summary>
    /// <param name="crystalNumber"></param>
    public void umengReportUnlockCrystal(int crystalNumber)
    {
        umengReportUnlockCrystalDict["values"] = string.Format("水晶x{0}", crystalNumber);
        Umeng.Analytics.Event("gainCrystal", umengReportUnlockCrystalDict);
    }

    /// <summary>
    /// 统计使用道具情况
    /// </summary>
    /// <param name="itemName"></param>
    /// <param name="isAdReward"></param>
    public void umengReportUseItem(string itemName, bool isAdReward)
    {
        // Uses the same two reward labels as umengReportUnlockCharacter, with sumUp joining the
        // item name and the label by a dash.
        string rewardType = isAdReward ? "广告奖励" : "水晶购买";
        umengReportUseItemDict["sumUp"] = itemName + "-" + rewardType;
        umengReportUseItemDict["itemName"] = itemName;
        umengReportUseItemDict["rewardType"] = rewardType;
        Umeng.Analytics.Event("useItem", umengReportUseItemDict);
    }

    public void umengReportLevelFailed(int display_map, int display_level, int display_section)
    {
        // Same three-part sumUp and map layout as umengReportLevelPass, sent under a different
        // event id; the revive and restart reports below follow it too.
        umengReportLevelFailedDict["sumUp"] = string.Format("{0}-{1}-{2}", display_map, display_level, display_section);
        umengReportLevelFailedDict["map"] = ""+display_map;
        Umeng.Analytics.Event("levelFailed", umengReportLevelFailedDict);
    }

    public void umengReportWatchAdForCrystal(int crystalNumber, int watchCount)
    {
        // With 50 crystals on the third watch, sumUp is 水晶x50-3, crystal is 水晶x50 and watchCount
        // is 3.
        umengReportWatchAdForCrystalDict["sumUp"] = string.Format("水晶x{0}-{1}", crystalNumber, watchCount);
        umengReportWatchAdForCrystalDict["crystal"] = string.Format("水晶x{0}", crystalNumber);
        umengReportWatchAdForCrystalDict["watchCount"] = watchCount.ToString();
        Umeng.Analytics.Event("watchAdForCrystal", umengReportWatchAdForCrystalDict);
    }

    public void umengReportWatchAdForCharacter(int characterId, int watchCount)
    {
        // Same layout as the crystal report, but the character id is sent bare, without a prefix.
        umengReportWatchAdForCharacterDict["sumUp"] = string.Format("{0}-{1}", characterId, watchCount);
        umengReportWatchAdForCharacterDict["character"] = ""+characterId;
        umengReportWatchAdForCharacterDict["watchCount"] = watchCount.ToString();
        Umeng.Analytics.Event("watchAdForCharacter", umengReportWatchAdForCharacterDict);
    }

    public void umengReportLevelRevive(int display_map, int display_level, int display_section)
    {
        umengReportLevelReviveDict["sumUp"] = string.Format("{0}-{1}-{2}", display_map, display_level, display_section);
        umengReportLevelReviveDict["map"] = ""+display_map;
        Umeng.Analytics.Event("levelRevive", umengReportLevelReviveDict);
    }

    public void umengReportLevelRestart(int display_map, int display_level, int display_section)
    {
        umengReportLevelRestartDict["sumUp"] = string.Format("{0}-{1}-{2}", display_map, display_level, display_section);
        umengReportLevelRestartDict["map"] = ""+display_map;
        Umeng.Analytics.Event("levelRestart", umengReportLevelRestartDict);
    }
}
