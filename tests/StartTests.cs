/*
 * Runs the game as a separate process over command scripts and checks the printed panel, ball,
 * sound and platform lines. It covers start-up, the menus, playing levels to a win or a loss, the
 * game over choices and the camera demo. Commands are timed: a button hands input over at once,
 * but its panel swaps later, so the waits land before or after such swaps.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The start-up, the menus and the play of a level, through the start's real scenes.</summary>
public class StartTests
{
    [Fact]
    public void J1_StartUpLoadsTheSaveReportsAndEntersTheGameOnce()
    {
        // The first three commands are malformed and must be ignored, since RunIn also asserts a
        // zero exit code.
        string output = Run("click; key Foo; wait x; wait 3.5; show");

        Assert.Contains("android: getGameRecord(int;string;float, LoadGameData)", output);
        Assert.Contains("android: getGameConfig()", output);
        Assert.Contains("umeng: start YOUR_UMENG_APP_KEY yw_mz", output);
        Assert.Contains("umeng: event splashAd {\"values\":\"显示开屏广告成功\"}", output);
        // Music starts exactly once during start-up.
        Assert.Equal(1, Count(output, "music: BgMusic"));
        Assert.StartsWith("panel HomePanel: 0 |", Last(output, "panel"));
    }

    [Fact]
    public void J1_ACloudDeviceClearsTheSaveAndEntersWithoutLoadingIt()
    {
        // On a cloud device the local save's 500 coins are cleared: an empty batch is uploaded,
        // nothing is fetched, and the home panel shows 0.
        string output = RunIn(NewData("{\"Coins\": 500}"), "wait 0.1; show", "--cloud");

        Assert.Contains("log: 当前为云设备环境", output);
        Assert.DoesNotContain("getGameRecord", output);
        Assert.Contains("android: saveGameDataBatch({\"int\":{},\"string\":{},\"float\":{}}, saveData)", output);
        Assert.StartsWith("panel HomePanel: 0 |", Last(output, "panel"));
    }

    [Fact]
    public void J8_MenuButtonsHandOverInputAtOnceAndSwapPanelsLater()
    {
        // Play, clicked while Settings is opening, is blocked, and the settings panel appears
        // between 0.9 s and 1.1 s.
        string output = Run("wait 1; click Settings; click Play; wait 0.9; show; wait 0.2; show; click SettingBack; wait 0.9; show;"
                          + "click Store; show; click StoreClose; wait 0.6; show; click Shop; wait 1.1; show");

        Assert.Contains("Play: blocked by HomePanel", output);
        string[] panels = Lines(output, "panel").Select(l => l.Split(':')[0]).ToArray();
        // Six shows print seven lines because the store popup opens at once over the home panel,
        // so that show prints both panels.
        Assert.Equal(new[] { "panel HomePanel", "panel SettingPanel", "panel HomePanel", "panel HomePanel", "panel ShopParchesPanel",
                             "panel HomePanel", "panel ShopPanel" }, panels);
    }

    [Fact]
    public void J9_SettingsTogglesStickAndSilenceMusicSoundsAndVibration()
    {
        string data = NewData();
        string first = RunIn(data, "wait 1; click Settings; wait 1.1; click Sound; click Music; click Vibration; wait 0.1; show");
        // Same data folder, so the second run starts with all three toggles off.
        string second = RunIn(data, "wait 1; click Settings; wait 1.1; show; click SettingBack; wait 0.8;" + ToLevel1 + ";" + Lose + "; show");

        Assert.Contains("music: off", first);
        // The four clicks give two click sounds, not four.
        Assert.Equal(2, Count(first, "sound: ButtonClick"));
        Assert.Contains("[Music:MusicOff] | [Sound:soundOff] | [Vibration:VibrationOff]", Last(second, "panel SettingPanel"));
        Assert.Contains("panel GameOverPanel", second);
        Assert.DoesNotContain("sound:", second);
        Assert.Equal("music: off", Last(second, "music:"));
        // The whole second run, including a lost level, plays no sound, ends with music off and
        // never vibrates.
        Assert.DoesNotContain("vibrate:", second);
    }

    [Fact]
    public void J10_ModeSelectShowsTheSwipedModesStatsAndEscapeGoesBack()
    {
        string data = NewData("{\"ProgressOfLevelMode2\": 33.0, \"FailsOfLevelMode2\": 3.0, \"PlayTimeOfLevelMode2\": 150.0, \"DashOfLevelMode2\": 4.0}");
        string output = RunIn(data, "wait 1; click Play; wait 1.2; swipe Modes 2; show; key Escape; wait 0.9; show;"
                                + "click Play; wait 1.2; show; click ModePlay; wait 0.6; show");

        string[] panels = Lines(output, "panel");
        // 150 s of play time shows as 2, whole minutes, and the progress float shows as 33.
        Assert.StartsWith("panel LevelModeSelectPanel: 0 | Mode 2 | Progress | 33 % | Fails | 3 | PlayTime | 2 分 | Dashes | 4 |", panels[0]);
        Assert.StartsWith("panel HomePanel", panels[1]);
        // Reopening mode select keeps the swiped mode 2.
        Assert.Contains("| Mode 2 |", panels[2]);
        Assert.StartsWith("panel LevelSelectPanel", panels[3]);
    }

    [Fact]
    public void J11_LevelSelectOpensOnlyUnlockedLevelsAndStartsTheChosenOne()
    {
        // With the stored value 1, levels 1 and 2 are open and level 3 is locked. Clicking level 3
        // leaves the select panel up, so it prints twice, and level 2 starts with the ball at x
        // 16.
        string output = RunIn(NewData("{\"NumberOfLevelOpenInLevelMode0\": 1}"),
            "wait 1; click Play; wait 1.2; click ModePlay; wait 0.6; show; click Level3; wait 0.6; show; click Level2; wait 1; show");

        Assert.Contains("[Level1] | 1 | [Level2] | 2 | [Level3] | 3 | (locked) | [LevelBack]", Last(output, "panel LevelSelectPanel"));
        Assert.Equal(2, Count(output, "panel LevelSelectPanel"));
        Assert.Contains("| 0 | 2 / 3", Last(output, "panel GamePlayPanel"));
        Assert.Equal("ball: mode 0 level 2/3 target 1/3 at (16.00, 0.00, 0.00)", Last(output, "ball"));
    }

    [Fact]
    public void J12_TapsAtTheRightMomentsWinEveryLevelOfAMode()
    {
        string output = Run(ToLevel1 + ";" + WinLevel + "; show; click Tap; wait 1;" + WinLevel + "; click Tap; wait 1;" + WinLevel + "; show");

        Assert.Contains("umeng: event levelPassed {\"sumUp\":\"1-1-3\",\"map\":\"1\"}", output);
        // Each won level adds 20 coins: 20 after the first and 60 after all three.
        Assert.Contains("| 20 | 2 / 3", Lines(output, "panel GamePlayPanel")[0]);
        Assert.Equal("panel GameWinPanel: 60 | all levels won | [WinMap] | [WinShop]", Last(output, "panel"));
        // No ball line follows the win panel, and the background has changed from BG0.
        Assert.DoesNotContain("ball:", output.Substring(output.LastIndexOf("panel GameWinPanel")));
        Assert.NotEqual("background: BG0", Last(output, "background"));
    }

    [Fact]
    public void J12_InMode3TheBallCrossesIntoTheNextLevelWithoutStopping()
    {
        // In mode 3 the third tap moves the ball straight from level 1's end at x 12 to level 2's
        // first target at x 16, with no win sequence between.
        string output = Run("wait 1; click Play; wait 1.2; swipe Modes 3; click ModePlay; wait 0.6; click Level1; wait 1.3;"
                          + "click Tap; wait 1; click Tap; wait 1; show; click Tap; wait 1; show");

        string[] balls = Lines(output, "ball");
        Assert.Equal("ball: mode 3 level 1/3 target 0/3 at (12.00, 0.00, 0.00)", balls[0]);
        Assert.Equal("ball: mode 3 level 2/3 target 1/3 at (16.00, 0.00, 0.00)", balls[1]);
        Assert.Contains("| 20 | 2 / 3", Last(output, "panel GamePlayPanel"));
    }

    [Fact]
    public void J14_AShieldAbsorbsAHitAndTheNextHitEndsTheRun()
    {
        // The first Lose is absorbed: the shield shows its price of 150 again, the ball stays on
        // target 1 at x 4, and only one hit is logged. Both hits vibrate, and only the second
        // counts as a fail.
        string output = Run(ToLevel1 + "; click Shield; wait 0.1; show;" + Lose + "; show;" + Lose + "; show; click OverMap; wait 0.6; show");

        string[] play = Lines(output, "panel GamePlayPanel");
        Assert.Contains("[Shield] | 1 |", play[0]);
        Assert.Contains("[Shield] | 150 |", play[1]);
        Assert.Contains("ball: mode 0 level 1/3 target 1/3 at (4.00, 0.00, 0.00)", output);
        Assert.Equal(1, Count(output, "log: Player Hit"));
        Assert.Equal(2, Count(output, "vibrate: MediumImpact"));
        Assert.Contains("umeng: event levelFailed {\"sumUp\":\"1-1-2\",\"map\":\"1\"}", output);
        Assert.Contains("android: showInterstitialAd(interstitialAd)", output);
        Assert.StartsWith("panel GameOverPanel", Last(output, "panel GameOverPanel"));
        Assert.Contains("| Fails | 1 |", Last(output, "panel LevelModeSelectPanel"));
    }

    [Fact]
    public void J16_RestartMapAndShopFromTheGameOverPanel()
    {
        // The Restart button is missing right after game over and present 3 s later; after a
        // restart the ball is back on target 1 at x 4.
        string output = Run(ToLevel1 + ";" + Lose + "; show; wait 3; show; click Restart; wait 1.3; show;" + Lose
                          + "; click OverMap; wait 0.6; show; click ModePlay; wait 0.6; click Level1; wait 1.3;" + Lose + "; click OverShop; wait 0.6; show");

        string[] over = Lines(output, "panel GameOverPanel");
        Assert.DoesNotContain("[Restart]", over[0]);
        Assert.Contains("[Restart]", over[1]);
        Assert.Contains("umeng: event levelRestart {\"sumUp\":\"1-1-2\",\"map\":\"1\"}", output);
        Assert.Contains("android: showInterstitialAd(levelRestartAd)", output);
        Assert.Contains("ball: mode 0 level 1/3 target 1/3 at (4.00, 0.00, 0.00)", output);
        string[] panels = Lines(output, "panel").Select(l => l.Split(':')[0]).ToArray();
        Assert.Equal(new[] { "panel GameOverPanel", "panel GameOverPanel", "panel GamePlayPanel", "panel LevelModeSelectPanel", "panel ShopPanel" }, panels);
    }

    [Fact]
    public void J19_TheDKeyCrossFadesToAnotherBackground()
    {
        // The D key changes the background from BG0 within 1.2 s.
        string output = Run("wait 1; show; key D; wait 1.2; show");

        Assert.Equal("background: BG0", Lines(output, "background")[0]);
        Assert.NotEqual("background: BG0", Last(output, "background"));
    }

    [Fact]
    public void J20_TheNineEffectsAndTheMusicPlay()
    {
        string output = Run(ToLevel1 + ";" + WinLevel + "; click Tap; wait 1;" + Lose + "; click Continue; wait 1; click Shield; click SpeedUp; wait 6");

        string[] sounds = Lines(output, "sound: ").Distinct().OrderBy(l => l).ToArray();
        // Substring(7) strips the "sound: " prefix; the nine distinct names come from one run that
        // wins, loses, continues and uses a shield and a speed-up.
        Assert.Equal(new[] { "ButtonClick", "CoinsCollected", "CollectItem", "CollectShield", "Hit", "ItemUsed", "LevelWin", "NextLevel", "NextTarget" },
                     sounds.Select(l => l.Substring(7)));
        Assert.Contains("music: BgMusic", output);
    }

    [Fact]
    public void J24_CameraDemoKeysMoveTheCubeAndSwitchThePresets()
    {
        // 1.3 s of full horizontal input puts the cube past x 9, and Space leaves it moving at (7,
        // 8, 0).
        string output = Run("axis Horizontal 1; wait 1.3; key Space; show; key Alpha2; show; key L; show; key Alpha3; show", "--scene", "CameraDemo");

        string[] camera = Lines(output, "camera");
        Assert.StartsWith("cube: at (9.", Last(output, "cube"));
        Assert.EndsWith("moving (7.00, 8.00, 0.00)", Last(output, "cube"));
        Assert.EndsWith("following Cube, offset (0.00, 0.20, -10.00), laziness 10", camera[0]);
        // Alpha2 switches to the 0.8/-6 preset looking at the cube, L turns the looking off, and
        // Alpha3 picks the orthographic preset.
        Assert.EndsWith("offset (0.00, 0.80, -6.00), laziness 40, looking at it", camera[1]);
        Assert.EndsWith("offset (0.00, 0.80, -6.00), laziness 40", camera[2]);
        Assert.EndsWith("offset (0.00, 0.00, -15.00), laziness 20, orthographic", camera[3]);
    }
}
