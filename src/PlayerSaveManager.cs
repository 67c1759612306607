using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Wraps PlayerPrefs and, on cloud devices, mirrors every write into gameData, grouped by type, for
/// upload.
/// </summary>
public class PlayerSaveManager
{
    //首次设置该值后的回调函数
    public static Action onPlayerDataLoaded;

    /// <summary>
    /// Every value is stored as a string under its type bucket, so a load can parse each one back
    /// with the correct type.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> gameData
    = new Dictionary<string, Dictionary<string, string>>()
    {
        { "int", new Dictionary<string, string>() },
        { "string", new Dictionary<string, string>() },
        { "float",new Dictionary<string, string>() }
    };


    /// <summary>
    /// 清理云端数据
    /// </summary>
    public static void ClearSaveAtCloud()
    {
        // The local prefs and gameData are both emptied, so an empty save is uploaded.
        PlayerPrefs.DeleteAll();
        foreach (var bucket in gameData.Values)
            bucket.Clear();
        PlayerSaveManager.SaveDataToCloud();
    }
    /// <summary>
    /// 加载云端数据
    /// </summary>
    public static void CallSaveDataFromServer()
    {
        CallNative.getInst.callToGetGameData("int;string;float", "LoadGameData");
    }

    /// <summary>
    /// 判断本地是否存在某个存档数据, 用来判断上次是否正常退出
    /// </summary>
    /// <returns></returns>
    public static bool isLocalSaveExist()
    {
        // The mode key stands in for the whole save, so a save that lacks it is treated as absent.
        return PlayerPrefs.HasKey("CurrentOpenLevelMode");
    }

    /// <summary>
    /// 读取云端数据
    /// </summary>
    /// <param name="json"></param>
    public static void LoadDataFromCloud(string json)
    {
        Debug.Log("存档 " + json);
        var data = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
        if (data == null)
        {
            Debug.Log("存档 服务器数据为空，不使用它来进行初始化");
        }
        // 没有本地存档才读取云端数据
        else if (!isLocalSaveExist())
        {
            // 真正的初始化动作发生这里
            // 只有当本地不存在存档才从网站拉取
            Debug.Log("不存在本地存档");
            // The payload must contain all three keys, or the indexer throws. Each value is itself
            // a JSON object string.
            var intJson = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(data["int"]);
            var strJson = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(data["string"]);
            var floatJson = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(data["float"]);

            if (intJson != null) { gameData["int"] = intJson; }
            if (strJson != null) { gameData["string"] = strJson; }
            if (floatJson != null) { gameData["float"] = floatJson; }

            //往 playerpref 设置int值
            foreach (var kv in new Dictionary<string, string>(gameData["int"]))
            {
                // Writing back through the setters also fills gameData again on cloud devices, so
                // each loop reads a copy. int.Parse and float.Parse throw on text that is not a
                // number.
                SetInt(kv.Key, int.Parse(kv.Value));
            }
            //往 playerpref 设置string值
            foreach (var kv in new Dictionary<string, string>(gameData["string"]))
            {
                SetString(kv.Key, kv.Value);
            }
            //往 playerpref 设置float值
            foreach (var kv in new Dictionary<string, string>(gameData["float"]))
            {
                SetFloat(kv.Key, float.Parse(kv.Value, CultureInfo.InvariantCulture));
            }
        }

        // 数据加载完成通知
        onPlayerDataLoaded?.Invoke();
    }

    /// <summary>
    /// 保存数据至云端
    /// </summary>
    public static void SaveDataToCloud()
    {
        // Nothing is uploaded on devices without cloud support. gameData is empty there because
        // the setters skip it.
        if (!CallNative.getInst.IsCloudDevice())
        {
            return;
        }
        var jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(gameData);
        CallNative.getInst.saveGameDataBatch(jsonStr, "saveData");
    }

    /// <summary>
    /// 设置int
    /// </summary>
    /// <param name="key"></param>
    /// <param name="val"></param>
    public static void SetInt(string key, int val)
    {
        PlayerPrefs.SetInt(key, val);
        if (CallNative.getInst.IsCloudDevice())
        {
            if (gameData["int"].ContainsKey(key))
            {
                gameData["int"][key] = val.ToString();
            }
            else
            {
                gameData["int"].Add(key, val.ToString());
            }
        }
    }
    /// <summary>
    /// 获取 int
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }
    public static int GetInt(string key, int defaultVal)
    {
        return PlayerPrefs.GetInt(key, defaultVal);
    }

    /// <summary>
    /// 设置string
    /// </summary>
    /// <param name="key"></param>
    /// <param name="val"></param>
    public static void SetString(string key, string val)
    {
        PlayerPrefs.SetString(key, val);
        if (CallNative.getInst.IsCloudDevice())
        {
            if (gameData["string"].ContainsKey(key))
            {
                gameData["string"][key] = val;
            }
            else
            {
                gameData["string"].Add(key, val);
            }
        }
    }
    /// <summary>
    /// 获取string
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static string GetString(string key, string defaultVal)
    {
        return PlayerPrefs.GetString(key, defaultVal);
    }

    /// <summary>
    /// 设置float
    /// </summary>
    /// <param name="key"></param>
    /// <param name="val"></param>
    public static void SetFloat(string key, float val)
    {
        PlayerPrefs.SetFloat(key, val);
        if (CallNative.getInst.IsCloudDevice())
        {
            if (gameData["float"].ContainsKey(key))
            {
                // Stored with a dot as the decimal mark whatever the device's locale, as the load
                // reads it.
                gameData["float"][key] = val.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                gameData["float"].Add(key, val.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
    /// <summary>
    /// 获取float
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }
    public static float GetFloat(string key, float defaultVal)
    {
        return PlayerPrefs.GetFloat(key, defaultVal);
    }
}
