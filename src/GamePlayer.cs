/*
 * Drives the in-game HUD and the power-up purchases. Every frame, Update reads the saved counts to
 * refresh the coin and level text, the have or don't-have icons for shield, time slow and speed
 * up, and the target progress bar. An item costs 150 coins; with fewer coins a rewarded video is
 * offered, and its callback applies the same effect. TimeSlowCollect and SpeedUpCollect start a
 * bar that FixedUpdate drains, and the bar stops when a named Invoke clears its flag.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UIElements;
using Image = UnityEngine.UI.Image;
using CkMod.Replacement.DEVLOPER.Script;

public class GamePlayer : MonoBehaviour
{
    public static GamePlayer _instance;
    public GameObject Shild;
    public GameObject Coin;
    public GameObject TimeSlow;
    public GameObject SpeedUP;
    public TextMeshProUGUI CoinText;
    public TextMeshProUGUI levelText;
    public GameObject TargetsInCurrentLevel;
    [Header("COIN")]
    public Text CoinCollectAffterLevelComplete;
    public Image FillCoin;//for filling the bar
    [Header("TimeSlow")]
    public Image FillTimeSlow;
    GameObject HaveTime;
    GameObject NoHaveTime;
    bool IsTimeSlow;
    float TimerTotalTime;
    [Header("SpeedUP")]
    public Image FillSpeedUP;
    GameObject Havespeedup;
    GameObject Nospeedup;
    bool Isspeedup;
    float speedupTotalTime;
    GameObject HaveShild;
    GameObject NoHaveShild;
    Text NumberOfShiled;
    string CurrentOpneLevelInMode;
    /// <summary>
    /// Awake expects a fixed child layout. Under each item's first child, index 0 is the don't-have
    /// icon and index 1 is the have icon. For the shield, the count Text is the first child of the
    /// have icon. Reordering these children breaks the lookups.
    /// </summary>
    private void Awake()
    {
        _instance = this;
        NoHaveShild = Shild.transform.GetChild(0).GetChild(0).gameObject;
        HaveShild = Shild.transform.GetChild(0).GetChild(1).gameObject;
        NumberOfShiled = Shild.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>();
        NoHaveTime = TimeSlow.transform.GetChild(0).GetChild(0).gameObject;
        HaveTime = TimeSlow.transform.GetChild(0).GetChild(1).gameObject;
        Nospeedup = SpeedUP.transform.GetChild(0).GetChild(0).gameObject;
        Havespeedup = SpeedUP.transform.GetChild(0).GetChild(1).gameObject;
    }
    private void Update()
    {
        // The key depends on the mode; for example, mode 2 reads "CurrentOpenLevel2".
        CurrentOpneLevelInMode = "CurrentOpenLevel" + PlayerSaveManager.GetInt("CurrentOpenLevelMode");
        CoinText.text = PlayerSaveManager.GetInt("Coins").ToString();
        // The saved level is a zero-based index and is shown plus one. Index 4 out of 20 levels
        // displays "5 / 20".
        levelText.text = (PlayerSaveManager.GetInt(CurrentOpneLevelInMode) + 1).ToString() + " / " + LevelManager._instance.TotalLevel;
        if (PlayerSaveManager.GetInt("Shilds") <=0)
        {
            NoHaveShild.SetActive(true);
            HaveShild.SetActive(false);
        }
        else
        {
            NoHaveShild.SetActive(false);
            HaveShild.SetActive(true);
            NumberOfShiled.text = PlayerSaveManager.GetInt("Shilds").ToString();
        }
        if (PlayerSaveManager.GetInt("TimeSlow") <=0)
        {
            NoHaveTime.SetActive(true);
            HaveTime.SetActive(false);
        }
        else
        {
            NoHaveTime.SetActive(false);
            HaveTime.SetActive(true);
        }
        if (PlayerSaveManager.GetInt("SpeedUp") <=0)
        {
            Nospeedup.SetActive(true);
            Havespeedup.SetActive(false);
        }
        else
        {
            Nospeedup.SetActive(false);
            Havespeedup.SetActive(true);
        }
        // The cast makes this a float division: 3 of 4 targets gives 0.75 rather than an integer
        // 0.
        FillCoin.fillAmount = (float)Player._instance.count / Player._instance.TotalTargetInCurrentLevel;

    }
    private void FixedUpdate()
    {
        if (IsTimeSlow)
        {
            // The fill is the remaining share of the total. With a total of 5 s, after 2 s the
            // fill reads 0.6.
            FillTimeSlow.fillAmount = TimerTotalTime / Player._instance.TotalTimeForSlow;
            TimerTotalTime -= Time.deltaTime;
        }
        if (Isspeedup)
        {
            FillSpeedUP.fillAmount = speedupTotalTime / Player._instance.TotalTimeForSpeedUp;
            speedupTotalTime -= Time.deltaTime;
        }
    }
    public void TimeSlowCollect()
    {
        // The pending stopTimer is cancelled first, so a second pickup runs for the full duration
        // instead of being cut off by the earlier timer.
        CancelInvoke("stopTimer");
        IsTimeSlow = true;
        FillTimeSlow.fillAmount = 1;
        TimerTotalTime = Player._instance.TotalTimeForSlow;
        Invoke("stopTimer", Player._instance.TotalTimeForSlow);
    }
    void stopTimer()
    {
        IsTimeSlow = false;
    }
    public void SpeedUpCollect()
    {
        CancelInvoke("stopSpeedUP");
        Isspeedup = true;
        FillSpeedUP.fillAmount = 1;
        speedupTotalTime = Player._instance.TotalTimeForSpeedUp;
        Invoke("stopSpeedUP", Player._instance.TotalTimeForSpeedUp);
    }
    void stopSpeedUP()
    {
        Isspeedup = false;
    }
    public void SpedUPButtonClick()
    {
        // The coin path sets SpeedUp to 1 rather than adding to it, charges 150 coins, and starts
        // the effect and its bar at once.
        if (PlayerSaveManager.GetInt("Coins") >= 150)
        {
            CancelInvoke("stopSpeedUP");
            PlayerSaveManager.SetInt("SpeedUp", 1);
            //Tracking event
            CkLogicMgr.getInst.umengReportUseItem("加速", false);
            PlayerSaveManager.SetInt("Coins", PlayerSaveManager.GetInt("Coins") - 150);
            Player._instance.SpeedUp();
            _instance.SpeedUpCollect();
        }
        else
        {
            // The flag blocks a second ad request while one is pending; it is cleared in the
            // reward callback or when no ad is ready, and stops blocking once no reward callback
            // waits: the ad failed or was skipped, or another button replaced the callback and
            // its ad's result has come.
            if (_isSpeedUPButtonPressed && NativeCallReceiver.RewardADPlayedAction != null) {  return; }
            _isSpeedUPButtonPressed = true;
            if (CallNative.getInst.isRewardVideoReady())
            {
                // Assigning the static callback replaces any callback another button set, so the
                // reward goes to whichever item asked for a video last.
                NativeCallReceiver.RewardADPlayedAction = () => {
                    CancelInvoke("stopSpeedUP");
                    _isSpeedUPButtonPressed = false;
                    CkLogicMgr.getInst.umengReportUseItem("加速", true);
                    PlayerSaveManager.SetInt("SpeedUp", 1);
                    Player._instance.SpeedUp();
                    _instance.SpeedUpCollect();
                };
                CallNative.getInst.showRewardVideo("speedUpAd");
            }
            else
            {
                HintController.Instance.ShowHint("当前广告未就绪，请稍后再试");
                _isSpeedUPButtonPressed = false;
            }
        }
    }
    /// <summary>
    /// Pending-ad flags, one each for speed up and time slow; the shield button has none.
    /// </summary>
    bool _isSpeedUPButtonPressed = false;
    bool _isTimeSlowButtonPressed = false;
    public void TimeSlowButtonClick()
    {
        if (PlayerSaveManager.GetInt("Coins") >= 150)
        {
            CancelInvoke("stopTimer");
            PlayerSaveManager.SetInt("TimeSlow", 1);
            //Tracking event
            
            CkLogicMgr.getInst.umengReportUseItem("时间减慢", false);
            PlayerSaveManager.SetInt("Coins", PlayerSaveManager.GetInt("Coins") - 150);
            Player._instance.Timeslow();
            _instance.TimeSlowCollect();
        }
        else
        {
            // Same pending-ad guard as the speed-up button, using its own flag.
            if (_isTimeSlowButtonPressed && NativeCallReceiver.RewardADPlayedAction != null) { return; }
            _isTimeSlowButtonPressed = true;
            if (CallNative.getInst.isRewardVideoReady())
            {
                // Unlike the speed-up callback, this one does not cancel stopTimer itself;
                // TimeSlowCollect cancels it when called.
                NativeCallReceiver.RewardADPlayedAction = () => {                   
                    _isTimeSlowButtonPressed = false;
                    CkLogicMgr.getInst.umengReportUseItem("时间减慢", true);
                    PlayerSaveManager.SetInt("TimeSlow", 1);
                    Player._instance.Timeslow();
                    _instance.TimeSlowCollect();
                };
                CallNative.getInst.showRewardVideo("timeSlowAd");
            }
            else
            {
                HintController.Instance.ShowHint("当前广告未就绪，请稍后再试");
                _isTimeSlowButtonPressed = false;
            }


        }
    }
    /// <summary>
    /// A shield adds one to the saved count, so shields stack, while time slow and speed up are set
    /// to 1. With no pending flag, each click while an ad is ready sets a new callback and requests
    /// another video.
    /// </summary>
    public void shieldButtonClick()
    {
        Debug.Log("shield button click");
        if (PlayerSaveManager.GetInt("Coins") >= 150)
        {
            PlayerSaveManager.SetInt("Shilds", PlayerSaveManager.GetInt("Shilds") + 1);
            PlayerSaveManager.SetInt("Coins", PlayerSaveManager.GetInt("Coins") - 150);
            CkLogicMgr.getInst.umengReportUseItem("盾牌", false);
        }
        else
        {
            if (CallNative.getInst.isRewardVideoReady())
            {
                NativeCallReceiver.RewardADPlayedAction = () => {
                    CkLogicMgr.getInst.umengReportUseItem("盾牌", true);
                    PlayerSaveManager.SetInt("Shilds", PlayerSaveManager.GetInt("Shilds") + 1);
                };
                CallNative.getInst.showRewardVideo("shieldAd");
            }
            else
            {
                HintController.Instance.ShowHint("当前广告未就绪，请稍后再试");
            }
        }
    }
    public void MoveToNext()
    {
        Player._instance.Go();
    }
}
