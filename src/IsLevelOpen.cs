/*
 * A level-select button. Its sibling index is its level number, and it is unlocked when the saved
 * open-level count for the current mode is at least that index. Clicking an unlocked button plays
 * the background tween backwards and moves input to gameplay. After 0.5 s it saves the chosen
 * level and starts the game.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UIElements;
using Image = UnityEngine.UI.Image;

public class IsLevelOpen : MonoBehaviour
{
    GameObject Leveltext;
    GameObject LockImage;
    string NumberOfLevelOpenInLevelMode;
    int numberOfLevel;
    private void Awake()
    {
        // The label shows the index plus one, so the first sibling reads "1".
        numberOfLevel = transform.GetSiblingIndex();
        Leveltext = gameObject.transform.GetChild(0).gameObject;
        LockImage = gameObject.transform.GetChild(1).gameObject;
        NumberOfLevelOpenInLevelMode = "NumberOfLevelOpenInLevelMode" + PlayerSaveManager.GetInt("CurrentOpenLevelMode");
        Leveltext.GetComponent<TextMeshProUGUI>().text = (numberOfLevel + 1).ToString();
    }
    private void OnEnable()
    {
        // The key and index are recomputed on each enable so that the lock state follows whichever
        // mode is saved now.
        NumberOfLevelOpenInLevelMode = "NumberOfLevelOpenInLevelMode" + PlayerSaveManager.GetInt("CurrentOpenLevelMode");
        numberOfLevel = transform.GetSiblingIndex();
        // A saved value of 3 unlocks indices 0 to 3, which are the buttons labelled 1 to 4.
        if (PlayerSaveManager.GetInt(NumberOfLevelOpenInLevelMode) >= numberOfLevel)
        {
            LockImage.SetActive(false);
            GetComponent<Image>().enabled = true;
        }
        else
        {
            LockImage.SetActive(true);
            GetComponent<Image>().enabled = false;

        }
    }
    public void LevelSelectToPlay()
    {
        // Uses the key computed at the last enable.
        if (PlayerSaveManager.GetInt(NumberOfLevelOpenInLevelMode) >= numberOfLevel)
        {

            LevelSelectPanle._instance.BG.GetComponent<DOTweenAnimation>().DOPlayBackwards();
            UIManager._instance.LevelSelectPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
            UIManager._instance.GamePlayPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
            Invoke("LevelSelectToPlay1", 0.5f);
        }
    }
    void LevelSelectToPlay1()
    {
        UIManager._instance.LevelSelectPanel.SetActive(false);
        UIManager._instance.GamePlayPanel.SetActive(true);
        UIManager._instance.All.GetComponent<Image>().enabled = false;
        // Stores the zero-based index under CurrentOpenLevel plus the mode, which is the key
        // GamePlayer reads for its level text.
        PlayerSaveManager.SetInt("CurrentOpenLevel" + PlayerSaveManager.GetInt("CurrentOpenLevelMode"), numberOfLevel);
        GameManager._intance.GameStart();
    }
     
}
