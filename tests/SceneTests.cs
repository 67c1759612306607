/*
 * Starts the game inside the test process with StartHere, plays commands with Do, and inspects
 * scene objects and singletons through their static instances. Each StartHere restarts the game in
 * the same process. The static answersPaid flag is reset in a finally so later tests see unpaid
 * answers.
 */
using System.IO;
using CompleteProject;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>What the scene holds after the player's commands, through the start in this process.</summary>
public class SceneTests
{
    const string ToLevelSelect = "click Play; wait 1.2; click ModePlay; wait 0.6";

    [Fact]
    public void J13_ALandingHandsItsLinesToTheBallAndThrowsTheNodesObstaclesOneNodeBehindInMode3()
    {
        StartHere("--scene", "CKMOD_Play");
        Do("show; " + ToLevelSelect + "; click Level1; wait 1.3");
        Transform level = LevelManager._instance.Levels[0].transform;
        Transform target1 = level.GetChild(0), target2 = level.GetChild(1);
        // A level's children are its targets; a target's child 0 is the landing node, child 1 the
        // speed node, and child 2 the node carrying the obstacle.
        Transform node2 = target2.GetChild(2), obstacle = node2.GetChild(0).GetChild(0);
        Do("click Tap; wait 1");

        Player ball = Player._instance;
        Assert.Same(target1.GetChild(0).gameObject, ball.PriviouseNodeForNormal);
        Assert.Same(target2.GetChild(0).gameObject, ball.currentNodeForNormal);
        Assert.Same(target2.GetChild(1).gameObject, ball.CurrentNodeforSpeed);
        Assert.Same(level.GetChild(2).GetChild(0).gameObject, ball.NextNodeforSpeed);
        // The line from target 1's node now ends at the first child of target 2's node.
        Assert.Equal(target2.GetChild(0).GetChild(0).position, target1.GetChild(0).GetComponent<LineRenderer>().positions[1]);
        // In mode 0 the landed target's obstacle node is detached and its path stopped; its
        // obstacle, with its collider off, is thrown below y -3 and back past the node.
        Assert.Null(node2.parent);
        Assert.False(node2.GetChild(0).GetComponent<PathFollowLevel2>().enabled);
        Assert.False(obstacle.GetComponent<CircleCollider2D>().enabled);
        Assert.True(obstacle.position.y < -3);
        Assert.True(obstacle.position.x < node2.GetChild(0).position.x - 0.2f);

        StartHere("--scene", "CKMOD_Play");
        Do("click Play; wait 1.2; swipe Modes 3; click ModePlay; wait 0.6; click Level1; wait 0.6");
        // During the level's entry the ball's collider is off.
        Assert.False(Player._instance.GetComponent<CircleCollider2D>().enabled);
        Do("wait 0.7");
        level = LevelManager._instance.Levels[0].transform;
        Transform node1 = level.GetChild(0).GetChild(2);
        node2 = level.GetChild(1).GetChild(2);
        Assert.Same(node1.GetComponent<releasenode>(), GameManager._intance.LastGameObjectForLevelMode4);
        // The node kept as last is target 1's. After the tap it is detached, while target 2's node
        // stays, keeps moving and becomes the last one.
        Do("click Tap; wait 1");

        Assert.Null(node1.parent);
        Assert.Same(level.GetChild(1), node2.parent);
        Assert.True(node2.GetChild(0).GetComponent<PathFollowLevel3>().enabled);
        Assert.Same(node2.GetComponent<releasenode>(), GameManager._intance.LastGameObjectForLevelMode4);
    }

    [Fact]
    public void J6_TheBannerRepeatsOnRealTimeAndPlatformCallsReachTheActivity()
    {
        StringWriter output = StartHere("--scene", "CameraDemo");
        CallNative native = CallNative.getInst;
        native.StartRepeatShowBanner();
        // With scaled time stopped the banner still repeats: 21 s give three calls with 1, three
        // with 0 and two reports, and after cancelling, 10 more seconds add none.
        Time.timeScale = 0;
        Do("wait 21");
        native.CancelRepeatShowBanner();
        Do("wait 10");
        // Passing true reaches the activity as 0.
        native.SetIsControlKeyInput(true);
        native.RequestLaunchLocalGame();
        native.CloseGame();

        string text = output.ToString();
        Assert.Equal(3, Count(text, "android: showBannerAd(1, )"));
        Assert.Equal(3, Count(text, "android: showBannerAd(0, )"));
        Assert.Equal(2, Count(text, "android: reportLog(action_game_ad_op, banner, )"));
        Assert.Contains("android: SetIsKeyControlledByGame(0)", text);
        Assert.Contains("android: isLocalGameInstall()", text);
        Assert.DoesNotContain("sendOpenAppCmd", text);
        Assert.Contains("android: closeGame()", text);
    }

    [Fact]
    public void J18_WhatTheStoreAnswersPaidIsGrantedAndNoAdsShowsCoinPrices()
    {
        StartHere("--scene", "CKMOD_Play");
        BillingService.answersPaid = true;
        try
        {
            Do("click Store; click Coins20000; click Coins45000; click Coins100000; click Coins220000; click StoreClose; wait 0.6");
            // The paid packs add up: 20000 + 45000 + 100000 + 220000 = 385000.
            Assert.Equal(385000, PlayerPrefs.GetInt("Coins"));
            Do(ToLevelSelect + "; click Level1; wait 1.3;" + Lose + "; click NoAdsInGameOver; wait 0.1");
            Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
            Assert.False(GameObject.Find("NoAdsInGameOver"));
            // Clearing the flag by hand lets RestorePurchases show that it sets no-ads again.
            PlayerPrefs.SetInt("RemoveAds", 0);
            Purchase._instence.RestorePurchases();
            Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
            Do("click OverShop; wait 0.6; swipe Characters 1");
            Assert.True(GameObject.Find("BuyWithCoins1"));
            Assert.False(GameObject.Find("WatchAd1"));
        }
        finally
        {
            BillingService.answersPaid = false;
        }
    }
}
