/*
 * Checks platform calls, rewards, cloud saves, the server config and analytics. Most tests run the
 * game as a separate process over a command script and search its printed lines. They use flags
 * such as --cloud and --no-ads, and seed or read back PlayerPrefs.json and ServerConf.txt in the
 * data folder. Only J2's last part starts the game in this process, to hand a native message
 * straight to the receiver.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>Ads, cloud saves, the server config and analytics, through the start and its activity stand-in.</summary>
public class PlatformTests
{
    [Fact]
    public void J2_PlatformMessagesAreReportedAndEachRewardIsGrantedOnce()
    {
        string data = NewData();
        // Shield costs a rewarded video, the first Lose is absorbed and the second ends the run.
        // The 121 s on the map then give the two flagged videos counted below, which with the
        // shield's video make three success events.
        string output = RunIn(data, ToLevel1 + "; click Shield; wait 0.1;" + Lose + ";" + Lose + "; click OverMap; wait 121");
        // Two visits to the map and 61 s of waiting give only one flagged video, so a second visit
        // does not add another.
        string twoMaps = Run(ToLevel1 + ";" + Lose + "; click OverMap; wait 0.6; click ModePlay; wait 0.6; click Level1; wait 1.3;" + Lose + "; click OverMap; wait 61");
        string cloud = Run(ToLevel1 + ";" + Lose + "; click OverMap; wait 121", "--cloud");

        Assert.Contains("log: 存档 {\"int\":\"\",\"string\":\"\",\"float\":\"\"}", output);
        Assert.Contains("umeng: event interAd {\"values\":\"插屏广告播放成功\"}", output);
        Assert.Equal(2, Count(output, "android: showRewardVideo(定时激励)"));
        Assert.Equal(3, Count(output, "umeng: event rewardVideo {\"values\":\"激励广告播放成功\"}"));
        Assert.Contains("\"Shilds\": 0", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
        Assert.Equal(1, Count(twoMaps, "android: showRewardVideo(定时激励)"));
        Assert.Equal(2, Count(cloud, "log: repeatShowReward()"));

        StartHere();
        Do(ToLevel1);
        var receiver = GameObject.Find("NativeCallReceiver").GetComponent<NativeCallReceiver>();
        // Neither failed result grants a shield, including the one with isReward 1, whose error is
        // 3.
        foreach (string failed in new[] { "\"error\": 0, \"isReward\": 0", "\"error\": 3, \"isReward\": 1" })
        {
            Do("click Shield");
            receiver.onNativeMsg("{\"msgType\": \"rewardVideoResult\", \"showFlag\": \"shieldAd\", " + failed + "}");
        }
        Do("wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("Shilds"));
    }

    [Fact]
    public void J3_ACloudDeviceUploadsEachSaveAndALaterStartWithoutALocalSaveLoadsIt()
    {
        string data = NewData();
        string cloud, local, locale = Environment.GetEnvironmentVariable("LC_ALL");
        try
        {
            // Saved where a comma is the decimal mark, loaded where it is a dot.
            Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
            cloud = RunIn(data, ToLevel1 + ";" + WinLevel + "; click Tap; wait 1", "--cloud");
            // Deleting the local save makes the next run, which has no --cloud flag, load the
            // uploaded save.
            File.Delete(Path.Combine(data, "PlayerPrefs.json"));
            Environment.SetEnvironmentVariable("LC_ALL", "en_US.UTF-8");
            local = RunIn(data, "wait 1; show; click Play; wait 1.2; show");
        }
        finally
        {
            // Restored even on failure, because later tests start processes that inherit the
            // variable.
            Environment.SetEnvironmentVariable("LC_ALL", locale);
        }
        // With a local save present, the uploaded 20 coins are not loaded and the home panel shows
        // 5.
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{\"CurrentOpenLevelMode\": 0, \"Coins\": 5}");
        string kept = RunIn(data, "wait 1; show");

        Assert.Contains("\"Coins\":\"20\"", Last(cloud, "android: saveGameDataBatch"));
        Assert.StartsWith("panel HomePanel: 20 |", Lines(local, "panel")[0]);
        // The float play time, saved under the comma locale and read under the dot locale, must
        // still show 4 seconds.
        Assert.Contains("| PlayTime | 4 秒 |", Last(local, "panel"));
        Assert.StartsWith("panel HomePanel: 5 |", Last(kept, "panel"));
    }

    [Fact]
    public void J4_AServerConfigWithOtherWeightsChangesWhenTheLevelAdShows()
    {
        string passOneLevel = ToLevel1 + ";" + WinLevel + "; click Tap; wait 1";
        string data = NewData();
        // With this config, one level pass is enough for the level-passed interstitial; the
        // default config does not show it after one pass.
        File.WriteAllText(Path.Combine(data, "ServerConf.txt"), "{\"levelAdMax\": 1.5, \"levelWinAdd\": 2, \"levelLoseAdd\": 1.5}");

        Assert.DoesNotContain("showInterstitialAd(levelPassedAd)", Run(passOneLevel));
        Assert.Contains("android: showInterstitialAd(levelPassedAd)", RunIn(data, passOneLevel));
    }

    [Fact]
    public void J5_AnalyticsStartsAndFollowsTheApplicationsPauseAndQuit()
    {
        string output = Run("wait 1; pause; resume");

        Assert.Equal(new[] { "umeng: start YOUR_UMENG_APP_KEY yw_mz", "umeng: pause", "umeng: resume", "umeng: kill process" },
                     Lines(output, "umeng:"));
    }

    [Fact]
    public void J7_TwoPassesAndAFailPassTheDefaultWeightsAndShowOneInterstitial()
    {
        string output = Run(ToLevel1 + ";" + WinLevel + "; click Tap; wait 1;" + WinLevel + "; click Tap; wait 1;" + Lose);

        // Either sumUp value counts, and together the two passes must log two levelPassed events.
        Assert.Equal(2, Count(output, "umeng: event levelPassed {\"sumUp\":\"1-3-1\"") + Count(output, "umeng: event levelPassed {\"sumUp\":\"1-2-1\""));
        Assert.DoesNotContain("showInterstitialAd(levelPassedAd)", output);
        Assert.Equal(1, Count(output, "android: showInterstitialAd(levelFailedAd)"));
    }

    [Fact]
    public void J15_PowerUpsCost150CoinsOrAWatchedAdWhenShort()
    {
        string shortOfCoins = Run(ToLevel1 + "; click SpeedUp; wait 0.1; click TimeSlow; wait 0.1; click Shield; wait 0.1; show");
        // Clicking SpeedUp and TimeSlow again while they are on plays another video for each, so
        // each flag is counted twice.
        string replaced = Run(ToLevel1 + "; click SpeedUp; click TimeSlow; click Shield; wait 0.1; click SpeedUp; wait 0.1; click TimeSlow; wait 0.1");
        // 400 coins pay 150 each for SpeedUp and Shield, leaving 100, and TimeSlow still shows its
        // price because no video was needed.
        string rich = RunIn(NewData("{\"Coins\": 400}"), ToLevel1 + "; click SpeedUp; click Shield; wait 0.1; show");
        // Without ads the video cannot play, so a toast appears and the shield keeps its 150
        // price.
        string noAds = Run(ToLevel1 + "; click Shield; wait 0.1; show", "--no-ads");

        Assert.Contains("[Shield] | 1 | [TimeSlow] | on | [SpeedUp] | on | 0 |", Last(shortOfCoins, "panel GamePlayPanel"));
        Assert.Equal(3, Count(shortOfCoins, "android: showRewardVideo("));
        Assert.Contains("[Shield] | 1 | [TimeSlow] | 150 | [SpeedUp] | on | 100 |", Last(rich, "panel GamePlayPanel"));
        Assert.DoesNotContain("showRewardVideo", rich);
        Assert.Equal(2, Count(replaced, "android: showRewardVideo(speedUpAd)"));
        Assert.Equal(2, Count(replaced, "android: showRewardVideo(timeSlowAd)"));
        Assert.Contains("toast: 当前广告未就绪，请稍后再试", noAds);
        Assert.Contains("[Shield] | 150 |", Last(noAds, "panel GamePlayPanel"));
    }

    [Fact]
    public void J16_ContinueAfterARewardAdGoesOnFromTheLastTarget()
    {
        // After the continue video the ball stays on target 1 at x 4, and the next tap carries it
        // to target 2 at x 8.
        string output = Run(ToLevel1 + ";" + Lose + "; click Continue; wait 1; show; click Tap; wait 1; show");
        string noAds = Run(ToLevel1 + ";" + Lose + "; click Continue; wait 1; show", "--no-ads");

        Assert.Contains("android: showRewardVideo(Continue)", output);
        string[] balls = Lines(output, "ball");
        Assert.Equal("ball: mode 0 level 1/3 target 1/3 at (4.00, 0.00, 0.00)", balls[0]);
        Assert.Equal("ball: mode 0 level 1/3 target 2/3 at (8.00, 0.00, 0.00)", balls[1]);
        Assert.Contains("toast: 当前广告未就绪，请稍后再试", noAds);
        Assert.StartsWith("panel GameOverPanel", Last(noAds, "panel"));
    }

    [Fact]
    public void J17_FiveWatchedVideosUnlockACharacterAndCoinsBuyOneOnceAdsAreRemoved()
    {
        // Four clicks after the first make five watched videos, the count the locked character
        // asks for.
        string fourMoreAds = string.Concat(Enumerable.Repeat("; click WatchAd1; wait 0.1", 4));
        string ads = Run("wait 1; click Shop; wait 1.1; swipe Characters 1; click WatchAd1; wait 0.1; show" + fourMoreAds + "; show");
        // With ads removed, characters are bought with coins. 1600 less 1500 for character 2
        // leaves 100, too few for character 1, which gets the shortage toast.
        string coins = RunIn(NewData("{\"Coins\": 1600, \"RemoveAds\": 1}"),
            "wait 1; click Shop; wait 1.1; swipe Characters 2; click BuyWithCoins2; wait 0.1; show; swipe Characters 1; click BuyWithCoins1; show");

        string[] shop = Lines(ads, "panel ShopPanel");
        Assert.Equal("panel ShopPanel: 0 | (locked) | [WatchAd1] | 5 videos | [ShopBack]", shop[0]);
        Assert.Equal("panel ShopPanel: 0 | selected | [ShopBack]", shop[1]);
        Assert.Contains("umeng: event unlockCharacter {\"sumUp\":\"2-水晶购买\"", coins);
        Assert.Equal("panel ShopPanel: 100 | selected | [ShopBack]", Lines(coins, "panel ShopPanel")[0]);
        Assert.Contains("toast: 当前水晶不足", coins);
    }
}
