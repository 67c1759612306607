// Stand-in for the host Android activity with its ad, cloud-save and platform services: it answers
// each method CallNative calls, by name. Ads are always watched to the end; the cloud records and
// the server config live in the start's data folder (records.json, ServerConf.txt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.unity3d.player
{
    public class HostActivity
    {
        readonly string dataFolder;
        readonly bool cloudDevice;
        readonly bool adsReady;
        readonly string receiver;
        readonly Dictionary<string, string> records;

        /// <param name="receiver">The object the answers are sent to.</param>
        public HostActivity(string dataFolder, bool cloudDevice, bool adsReady, string receiver)
        {
            this.dataFolder = dataFolder;
            this.cloudDevice = cloudDevice;
            this.adsReady = adsReady;
            this.receiver = receiver;
            string file = RecordsFile;
            records = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file))
                                        : new Dictionary<string, string>();
        }

        string RecordsFile { get { return Path.Combine(dataFolder, "records.json"); } }

        void Send(object message)
        {
            UnityPlayer.UnitySendMessage(receiver, "onNativeMsg", JsonConvert.SerializeObject(message));
        }

        void SaveRecords()
        {
            File.WriteAllText(RecordsFile, JsonConvert.SerializeObject(records, Formatting.Indented));
        }

        public int isRewardVideoReady() { return adsReady ? 1 : 0; }
        public int isInterstitialAdReady() { return adsReady ? 1 : 0; }
        public int isFullScreenAdReady() { return adsReady ? 1 : 0; }
        public int isBannerReady() { return adsReady ? 1 : 0; }

        public void showRewardVideo(string showFlag)
        {
            Send(new { msgType = "rewardVideoResult", error = 0, isReward = 1, showFlag });
        }

        public void showInterstitialAd(string showFlag)
        {
            Send(new { msgType = "interstitialResult", error = 0 });
        }

        public void showFullScreenAd(string showFlag) { }
        public int showBannerAd(int show, string showFlag) { return 1; }

        public string getGameConfig()
        {
            string file = Path.Combine(dataFolder, "ServerConf.txt");
            return File.Exists(file) ? File.ReadAllText(file) : "";
        }

        public string getChannelString() { return "local"; }
        public int splashAdSuccess() { return 1; }

        /// <summary>Answers each asked key with its stored record, "" for one never saved.</summary>
        public void getGameRecord(string keys, string actionTag)
        {
            Dictionary<string, string> data = keys.Split(';').ToDictionary(k => k, k => records.TryGetValue(k, out string r) ? r : "");
            Send(new { msgType = "gameSaveData", error = 0, gameData = JsonConvert.SerializeObject(data) });
        }

        /// <summary>Each top-level key of the object becomes that key's record, as text.</summary>
        public void saveGameDataBatch(string gameData, string actionTag)
        {
            foreach (JProperty p in JObject.Parse(gameData).Properties())
                records[p.Name] = p.Value.Type == JTokenType.String ? (string)p.Value : p.Value.ToString(Formatting.None);
            SaveRecords();
        }

        public void saveGameRecord(string key, string value, string actionTag)
        {
            records[key] = value;
            SaveRecords();
        }

        public int isCloudDevice() { return cloudDevice ? 1 : 0; }
        public int isLocalGameInstall() { return 0; }
        public void showToast(string msg) { Console.WriteLine("toast: " + msg); }
        public void reportLog(string action, string adKind, string extra) { }
        public void loginLySDK(string actionTag) { }
        public void sendOpenAppCmd() { }
        public void closeGame() { }
        public void SetIsKeyControlledByGame(int controlled) { }
    }
}
