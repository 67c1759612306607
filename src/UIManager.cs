/*
 * Switches between the game's UI panels and keeps every coin label in step with the saved "Coins"
 * value. Awake publishes the instance in _instance. Menu buttons leave the home panel in two
 * steps: they first stop the home CanvasGroup from catching raycasts and let the target catch
 * them, then a delayed Invoke deactivates home and activates the target. Game-over and win panels
 * switch at once and turn the All image back on. Start turns that image off when the saved
 * "Restart" flag sends the player straight into play.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager _instance;
    
    public GameObject HomePanel;
    public GameObject SettingPanel;
    public GameObject ShopParchesPanel;
    public GameObject LevelSelectPanel;
    public GameObject LevelModeSelectPanel;
    public GameObject GameOverPanel;
    public GameObject ShopPanel;

    public GameObject GamePlayPanel;
    public GameObject GameWinPanel;
    public GameObject All;

    [SerializeField] private TextMeshProUGUI CoinInHome;
    [SerializeField] private TextMeshProUGUI CoinInShop;
    [SerializeField] private TextMeshProUGUI CoininLevelSelect;
    [SerializeField] private TextMeshProUGUI CoinInLevelMode;
    [SerializeField] private TextMeshProUGUI CoinInGameover;
    [SerializeField] private TextMeshProUGUI CoinInPurches;
    [SerializeField] private TextMeshProUGUI CoinInSetting;
    [SerializeField] private TextMeshProUGUI CoinsInGameWin;
    
    void Awake()
    {
        _instance=this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // A "Restart" value of 1 skips the home panel and starts play directly. It is reset to 0
        // afterwards, so the next load shows the home panel again.
        if(PlayerSaveManager.GetInt("Restart")==1)
        {
            HomePanel.SetActive(false);
            GamePlayPanel.SetActive(true);
            All.GetComponent<Image>().enabled = false;
            GameManager._intance.GameStart();
            PlayerSaveManager.SetInt("Restart",0);
        }
    }

    /// <summary>
    /// Re-reads the saved coin total for all eight labels on every fixed step, so coins granted
    /// elsewhere, such as by Purchase, show up without an explicit refresh call.
    /// </summary>
    void FixedUpdate()
    {
        CoinInHome.text = PlayerSaveManager.GetInt("Coins").ToString();
        CoinInShop.text = PlayerSaveManager.GetInt("Coins").ToString();
        CoininLevelSelect.text = PlayerSaveManager.GetInt("Coins").ToString();
        CoinInLevelMode.text = PlayerSaveManager.GetInt("Coins").ToString();
        CoinInGameover.text = PlayerSaveManager.GetInt("Coins").ToString();
        CoinInPurches.text = PlayerSaveManager.GetInt("Coins").ToString();
        CoinInSetting.text = PlayerSaveManager.GetInt("Coins").ToString();
        CoinsInGameWin.text = PlayerSaveManager.GetInt("Coins").ToString();
    }
    public void HomeButtonClick()
    {
    }
    public void SettingButtonClick()
    {
        
        HomePanel.GetComponent<CanvasGroup>().blocksRaycasts=false;
        SettingPanel.GetComponent<CanvasGroup>().blocksRaycasts=true;
        // During the one-second wait, home stays visible but no longer takes clicks until
        // SettingButtonClick1 swaps the panels.
        Invoke(nameof(SettingButtonClick1), 1f);
        
    }

    private void SettingButtonClick1()
    {
        HomePanel.SetActive(false);
        SettingPanel.SetActive(true);
    }
    public void PlayButtonClick()
    {
        HomePanel.GetComponent<CanvasGroup>().blocksRaycasts=false;
        LevelModeSelectPanel.GetComponent<CanvasGroup>().blocksRaycasts=true;
        Invoke(nameof(PlayButtonClick1), 1f);
    }
    
    private void PlayButtonClick1()
    {
        HomePanel.SetActive(false);
        LevelModeSelectPanel.SetActive(true);
    }

    public void INAppPurchesButtonClick()
    {
        ShopParchesPanel.SetActive(true);
    }

    public void CloseButtonClickONShopParchesPanel()
    {
        // The shop panel stays active and clickable for half a second before it is hidden.
        Invoke(nameof(CloseButtonClickONShopParchesPanel1), 0.5f);
        
    }
    private void CloseButtonClickONShopParchesPanel1()
    {
        ShopParchesPanel.SetActive(false);
    }


    public void GameOverPanleOpne()
    {
        GameOverPanel.GetComponent<CanvasGroup>().blocksRaycasts=true;
        GamePlayPanel.GetComponent<CanvasGroup>().blocksRaycasts=false;
        GameOverPanel.SetActive(true);
        GamePlayPanel.SetActive(false);
        _instance.All.GetComponent<Image>().enabled = true;
    }
    public void GameWinPanleOpen()
    {
        GameWinPanel.GetComponent<CanvasGroup>().blocksRaycasts=true;
        GamePlayPanel.GetComponent<CanvasGroup>().blocksRaycasts=false;
        GameWinPanel.SetActive(true);
        GamePlayPanel.SetActive(false);
        _instance.All.GetComponent<Image>().enabled = true;
    }

    public void ShopButtonClick()
    {
        HomePanel.GetComponent<CanvasGroup>().blocksRaycasts=false;
        ShopPanel.GetComponent<CanvasGroup>().blocksRaycasts=true;
        // This is the same two-step switch as SettingButtonClick, with the shop panel as the
        // target.
        Invoke(nameof(ShopButtonClick1), 1f);
        
    }

    private void ShopButtonClick1()
    {
        HomePanel.SetActive(false);
        ShopPanel.SetActive(true);
    }

}
