/*
 * Runs the game-over screen. On enable it makes the panel take input, hides the restart button
 * until an interval from CountDownJsonData passes, saves to the cloud and reports to the native
 * side. The buttons either continue the run in place, restart the level, or leave for the map or
 * the shop. Restart, map and shop first switch which panels block raycasts, then finish swapping
 * the active panels in a method invoked 0.5 s later. All of them share state through the
 * UIManager, GameManager and Player singletons.
 */
using DG.Tweening.Core.Easing;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UIElements;
using CkMod.Replacement.DEVLOPER.Script;

public class GameOverPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the panel that woke most recently.
    /// </summary>
    public static GameOverPanel _instace;
    [SerializeField]
    public GameObject ContinueButton;
    [SerializeField]
    public Text CountDownText;
    /// <summary>
    /// Decremented once per call of CountDownForContinueButton. At zero or below, the continue
    /// button is hidden and the repeating invoke by that name is cancelled.
    /// </summary>
    int Countdown;
    [SerializeField]
    public GameObject restartButton;
    private void Awake()
    {
        _instace = this;
    }
    private void OnEnable()
    {
        transform.GetComponent<CanvasGroup>().blocksRaycasts = true;
        
        // Hidden on every enable, so the button reappears only after the delay scheduled below.
        restartButton?.SetActive(false);
        
        // Invoke looks the method up by its name string, so renaming ShowRestartButton stops it
        // being called without any compile error.
        Invoke("ShowRestartButton", CountDownJsonData.getInst.GetRestartInterval());
        PlayerSaveManager.SaveDataToCloud();
        CallNative.getInst.ReportMayTriggerRewardAd();
       
    }


    private void ShowRestartButton()
    {
        restartButton.SetActive(true);
    }
    void CountDownForContinueButton()
    {
        Countdown--;
        CountDownText.text = Countdown.ToString();
        if (Countdown <= 0)
        {
            ContinueButton.SetActive(false); CancelInvoke("CountDownForContinueButton");
        }
    }
    public void showVieoAdsForContiue()
    {       
        AdsMob._Admob.ShowRewarded("Continue");
    }
    /// <summary>
    /// Unlike restart, this path does not destroy GameManager's CurrentLevels. Only the player is
    /// respawned, its earlier values are restored, and play resumes.
    /// </summary>
    public void Continue()
    {
        UIManager._instance.GameOverPanel.SetActive(false);
        UIManager._instance.LevelSelectPanel.SetActive(false);
        UIManager._instance.GamePlayPanel.SetActive(true);
        UIManager._instance.GamePlayPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
        UIManager._instance.All.GetComponent<UnityEngine.UI.Image>().enabled = false;
        GameManager._intance.SpawnOnlyPlayerforContinew();//spawn without changing level number
        Player._instance.SetOldValueForPlayre();
        GameManager._intance.playing = true;
        Player._instance.isRestarting = true;
        Player._instance.isHit = false;

    }
    
    /// <summary>
    /// Input on this panel is blocked at once so that a second click cannot start another restart.
    /// The level and player are destroyed and the game restarted 0.5 s later in
    /// RestartButtonClick1.
    /// </summary>
    public void RestartButtonClick()
    {
        GameManager._intance.playing = true;
        CallNative.getInst.CancelRepeatShowReward();
        UIManager._instance.GameOverPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        UIManager._instance.LevelSelectPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        UIManager._instance.GamePlayPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
        // The three values are passed in order as the first three arguments of RestartLevel.
        int[] mapLevel = Player._instance.GetDisplayMapNextLevelInfo();//user the ad and restart the level and not new level
        InterAdController.getInst.RestartLevel(mapLevel[0], mapLevel[1], mapLevel[2], "levelRestartAd");
        transform.GetComponent<CanvasGroup>().blocksRaycasts = false;
        Invoke("RestartButtonClick1", 0.5f);
    }
    /// <summary>
    /// Runs after the 0.5 s delay. It removes the current level and player, shows the gameplay
    /// panel, and calls GameStart before clearing gameover and setting playing.
    /// </summary>
    void RestartButtonClick1()
    {
        Destroy(GameManager._intance.CurrentLevels);
        Destroy(Player._instance.gameObject);
        UIManager._instance.GameOverPanel.SetActive(false);
        UIManager._instance.LevelSelectPanel.SetActive(false);
        UIManager._instance.GamePlayPanel.SetActive(true);
        UIManager._instance.All.GetComponent<UnityEngine.UI.Image>().enabled = false;
        GameManager._intance.GameStart();
        GameManager._intance.gameover = false;
        GameManager._intance.playing = true;
        Player._instance.isRestarting = true;
        CallNative.getInst.CancelRepeatShowReward();
    }
    /// <summary>
    /// Unlike restart, this starts the repeating reward rather than cancelling it. It destroys the
    /// level and player immediately, and only the panel swap waits 0.5 s.
    /// </summary>
    public void MapButtonClick()
    {
        GameManager._intance.playing = false;
        CallNative.getInst.StartRepeatShowReward();
        UIManager._instance.GameOverPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        UIManager._instance.GameWinPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        UIManager._instance.LevelModeSelectPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
        Invoke("MapButtonClick1", 0.5f);
        Destroy(GameManager._intance.CurrentLevels);
        Destroy(Player._instance.gameObject);

    }
    void MapButtonClick1()
    {
        UIManager._instance.GameOverPanel.SetActive(false);
        UIManager._instance.GameWinPanel.SetActive(false);
       
        UIManager._instance.LevelModeSelectPanel.SetActive(true);
    }
    /// <summary>
    /// Follows the same pattern as MapButtonClick, but the shop panel is the one that receives
    /// input and becomes active.
    /// </summary>
    public void ShopButtonClick()
    {
        GameManager._intance.playing = false;
        CallNative.getInst.StartRepeatShowReward();
        UIManager._instance.GameWinPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        UIManager._instance.GameOverPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
        UIManager._instance.ShopPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
        Invoke("ShopButtonClick1", 0.5f);
        Destroy(GameManager._intance.CurrentLevels);
        Destroy(Player._instance.gameObject);
    }
    void ShopButtonClick1()
    {
        UIManager._instance.GameWinPanel.SetActive(false);
        UIManager._instance.GameOverPanel.SetActive(false);
        UIManager._instance.ShopPanel.SetActive(true);
    }

}
