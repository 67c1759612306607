/*
 * Drives a swipeable level-mode picker. Awake collects the mode cards and indicator dots from
 * their parents, and OnEnable scrolls to the saved mode and fills in its stats. scrollChange
 * refreshes the stat texts, indicator sprites and eye animator for the centred card, then saves
 * that index. The saved "CurrentOpenLevelMode" is what LevelSelectPanle reads to decide which
 * level list to show. The back and play buttons hand input to the next panel at once and swap the
 * active panels half a second later.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class LevelModeSelect : MonoBehaviour
{
	public static LevelModeSelect _instance;
	public List<GameObject> ListOfLevelMode;
	public List<Image> ScrollIndecatorImage;
	[SerializeField] ScrollSnap ScrollSnap;
	[SerializeField] GameObject ParrentOfLevelList;
	[SerializeField] GameObject ScrollIndecator;
	[SerializeField] Sprite CurrentScrollIndecator;
	[SerializeField] Sprite OtherScrollIndecator;

	TextMeshProUGUI progress, fails, playtime, dashes;
	public Animator EnimeEye;

	[SerializeField] DOTweenAnimation backBtnDo;

	#region
	private CanvasGroup _canvasGroup;
	#endregion
	/// <summary>
	/// Children are appended in hierarchy order, so child i of ParrentOfLevelList is the card for
	/// cell index i and child i of ScrollIndecator is its dot.
	/// </summary>
	private void Awake()
	{
		_instance = this;
		_canvasGroup = GetComponent<CanvasGroup>();
		for (int i = 0; i < ParrentOfLevelList.transform.childCount; i++)
		{
			ListOfLevelMode.Add(ParrentOfLevelList.transform.GetChild(i).gameObject);
		}
		for (int i = 0; i < ScrollIndecator.transform.childCount; i++)
		{
			ScrollIndecatorImage.Add(ScrollIndecator.transform.GetChild(i).GetComponent<Image>());
		}
	}
	private void OnEnable()
	{
		ScrollSnap.MoveToIndex(PlayerSaveManager.GetInt("CurrentOpenLevelMode"));
		scrollChange(PlayerSaveManager.GetInt("CurrentOpenLevelMode"));
		// The first call comes after 2 seconds, then one every 5; OnDisable cancels it so
		// re-enabling does not stack repeats.
		InvokeRepeating("PlayEnemyEyeAnimation",2f,5f);
	}
    private void Update()
    {
		if (ShopPurchasePanel.Instance != null && ShopPurchasePanel.Instance.isDisplaying)
			return;

		// Escape only acts on the panel whose CanvasGroup currently blocks raycasts, which the
		// button handlers set on the panel meant to take input.
		if (Input.GetKeyDown(KeyCode.Escape) && _canvasGroup.blocksRaycasts == true)
			backBtnDo.DOPlay();
    }
    private void OnDisable()
    {
		CancelInvoke("PlayEnemyEyeAnimation");
	}
	void PlayEnemyEyeAnimation() {
		// Plays, at normalized time 0, on whichever animator scrollChange last assigned.
		EnimeEye.Play("",-1,0);
	}
    public void scrollChange(int cellindex)
	{
		// cellindex must be a valid index into ListOfLevelMode, and the text lookups below rely on
		// a fixed child layout under each card.
		GameObject obj = ListOfLevelMode[cellindex];
		progress = obj.transform.GetChild(2).GetChild(0).GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>();
		fails = obj.transform.GetChild(2).GetChild(1).GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>();
		playtime = obj.transform.GetChild(2).GetChild(2).GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>();
		dashes = obj.transform.GetChild(2).GetChild(3).GetChild(1).GetChild(0).GetComponent<TextMeshProUGUI>();
		EnimeEye = obj.transform.GetChild(0).GetChild(0).GetComponent<Animator>();
		string progresskey = "ProgressOfLevelMode" + cellindex;
		string failskey = "FailsOfLevelMode" + cellindex;
		string playtimekey = "PlayTimeOfLevelMode" + cellindex;
		string dashkey = "DashOfLevelMode" + cellindex;
		progress.text = PlayerSaveManager.GetFloat(progresskey) + " %";
		fails.text = PlayerSaveManager.GetFloat(failskey).ToString();
		dashes.text = PlayerSaveManager.GetFloat(dashkey).ToString();
		// Play time is stored in seconds and shown as one truncated whole unit: 45 shows 45
		// seconds, 150 shows 150 / 60 = 2 minutes, and 7300 shows 7300 / 3600 = 2 hours.
		if ((int)PlayerSaveManager.GetFloat(playtimekey) <= 60)
		{
			playtime.text = (int)PlayerSaveManager.GetFloat(playtimekey) + " 秒";
		}
		else if ((int)PlayerSaveManager.GetFloat(playtimekey) <= 3600)
		{
			playtime.text = (int)PlayerSaveManager.GetFloat(playtimekey) / 60 + " 分";
		}
		else if ((int)PlayerSaveManager.GetFloat(playtimekey) > 3600)
		{
			playtime.text = (int)PlayerSaveManager.GetFloat(playtimekey) / 3600 + " 时";
		}
		for (int j = 0; j < ScrollIndecator.transform.childCount; j++)
		{
			if (j == cellindex)
			{
				ScrollIndecatorImage[j].sprite = CurrentScrollIndecator;
			}
			else
			{
				ScrollIndecatorImage[j].sprite = OtherScrollIndecator;
			}
		}
		// Saving here makes the next OnEnable reopen this same card.
		PlayerSaveManager.SetInt("CurrentOpenLevelMode", cellindex);
	}
	public void BackButtonclick()
	{
		// Input moves to the home panel immediately while the swap of active panels waits 0.5
		// seconds; Invoke looks the method up by name, so renaming BackButtonclick1 breaks it.
		UIManager._instance.HomePanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
		UIManager._instance.LevelModeSelectPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
		Invoke("BackButtonclick1", 0.5f);
	}
	void BackButtonclick1()
	{
		UIManager._instance.HomePanel.SetActive(true);
		UIManager._instance.LevelModeSelectPanel.SetActive(false);
	}
	public void PlayButtonClick()
	{
		UIManager._instance.LevelModeSelectPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
		UIManager._instance.LevelSelectPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
		Invoke("PlayButtonClick1", 0.5f);
	}
	void PlayButtonClick1()
	{
		UIManager._instance.LevelModeSelectPanel.SetActive(false);
		UIManager._instance.LevelSelectPanel.SetActive(true);
	}
}
