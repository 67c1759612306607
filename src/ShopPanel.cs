/*
 * Runs a swipeable character shop. Each card shows either an unlocked view, marked selected or
 * not, or a locked view with a coin or ad unlock button. Awake builds the card and dot lists,
 * forces character 0 unlocked and lays out every card once; afterwards scrollChange, purchases and
 * ad rewards move currentIndex and redraw only that card. Unlock state, selection, coins and
 * per-character ad counts all live in PlayerSaveManager keys, several suffixed with the character
 * index. The eye blink timer drives whichever animator SetDataForCurrentCharacter last picked up.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class ShopPanel : MonoBehaviour
{
	public static ShopPanel _instance;
	[SerializeField] ScrollSnap ScrollSnap;
	[SerializeField] GameObject ScrollIndecator;
	[SerializeField] GameObject ParentOfAllCharactorObject;
	[SerializeField] Sprite CurrentScrollIndecator;
	[SerializeField] Sprite OtherScrollIndecator;
	/// <summary>
	/// Reassigned only when an unlocked card is laid out, so on a locked card it still points at
	/// the last unlocked one.
	/// </summary>
	Animator ChrecterEye;


	/// <summary>
	/// Shared cursor read by SetDataForCurrentCharacter, ChangeScrollIndecater and every purchase
	/// handler.
	/// </summary>
	int currentIndex;
	public List<GameObject> ListOFAllPalayer;
	public List<Image> ScrollIndecatorImage;

	#region
	private CanvasGroup _canvasGroup;
	[SerializeField] DOTweenAnimation backBtnDo;
	#endregion

	private void Awake()
	{
		_instance = this;
		_canvasGroup = GetComponent<CanvasGroup>();
		for (int i = 0; i < ParentOfAllCharactorObject.transform.childCount; i++)
		{
			ListOFAllPalayer.Add(ParentOfAllCharactorObject.transform.GetChild(i).gameObject);
		}
		for (int i = 0; i < ScrollIndecator.transform.childCount; i++)
		{
			ScrollIndecatorImage.Add(ScrollIndecator.transform.GetChild(i).GetComponent<Image>());
		}
		// Character 0 is marked unlocked on every Awake, so at least one card is always
		// selectable.
		PlayerSaveManager.SetInt("IsCharacterOpen" + 0, 1);
		// The loop runs over the indicator's child count but indexes the character list with it,
		// so both parents need the same number of children.
		for (int i = 0; i < ScrollIndecator.transform.childCount; i++)
		{
			currentIndex = i;
			//初始化角色，金币or广告
			SetDataForCurrentCharacter();
			//初始化滑动组件
			ChangeScrollIndecater();
		}
		// Reset so later handlers start from the first card until OnEnable scrolls to the saved
		// one.
		currentIndex = 0;
	}
	private void OnEnable()
	{
		ScrollSnap.MoveToIndex(PlayerSaveManager.GetInt("currentSelectedCharacter"));
		scrollChange(PlayerSaveManager.GetInt("currentSelectedCharacter"));
		InvokeRepeating("EyeAnimation", 2f, 5f);
		CallNative.getInst.ReportMayTriggerRewardAd();
	}

	private void OnDisable()
	{
		CancelInvoke("EyeAnimation");
	}

    private void Update()
    {
		if (ShopPurchasePanel.Instance != null && ShopPurchasePanel.Instance.isDisplaying)
			return;

		if (Input.GetKeyDown(KeyCode.Escape) && _canvasGroup.blocksRaycasts == true)
			backBtnDo.DOPlay();
    }

    void EyeAnimation()
	{
		// Random.Range with ints excludes the maximum, so EyeInt gets a value from 0 to 4; one
		// second later it is set to 10.
		ChrecterEye.SetInteger("EyeInt", Random.Range(0, 5));
		Invoke("StopEyeAnimaton", 1f);
	}
	void StopEyeAnimaton()
	{
		ChrecterEye.SetInteger("EyeInt", 10);
	}
	public void scrollChange(int cellindex)
	{
		currentIndex = cellindex;
		SetDataForCurrentCharacter();
		ChangeScrollIndecater();
	}


	/// <summary>
	/// 为当前角色寻找数据
	/// 1.金币解锁or广告解锁
	/// 2.已解锁的角色设置为喵眯喵状态or开启状态
	/// </summary>
	private void SetDataForCurrentCharacter()
	{
		Debug.Log(currentIndex);
		var IsCharacterOpenKey = "IsCharacterOpen" + currentIndex;
		var obj = ListOFAllPalayer[currentIndex];
		// Card child 0 is the unlocked view and child 1 the locked view; inside the unlocked view,
		// child 1 marks the selected character and child 2 the unselected ones.
		if (PlayerSaveManager.GetInt(IsCharacterOpenKey) == 1)
		{
			obj.transform.GetChild(0).gameObject.SetActive(true);
			obj.transform.GetChild(1).gameObject.SetActive(false);
			var unlockedCard = obj.transform.GetChild(0);
			ChrecterEye = unlockedCard.GetChild(0).GetChild(0).GetComponent<Animator>();
			if (PlayerSaveManager.GetInt("currentSelectedCharacter") == currentIndex)
			{
				unlockedCard.GetChild(1).gameObject.SetActive(true);
				unlockedCard.GetChild(2).gameObject.SetActive(false);
			}
			else
			{
				unlockedCard.GetChild(1).gameObject.SetActive(false);
				unlockedCard.GetChild(2).gameObject.SetActive(true);
			}

		}
		else
		{
			obj.transform.GetChild(0).gameObject.SetActive(false);
			obj.transform.GetChild(1).gameObject.SetActive(true);
			// not remove ads
			if(PlayerSaveManager.GetInt("RemoveAds") != 1)
            {
				var moneyTrans = obj.transform.GetChild(1).GetChild(1);
				var advidoTrans = obj.transform.GetChild(1).GetChild(2);
				moneyTrans.gameObject.SetActive(false);
				advidoTrans.gameObject.SetActive(true);
				Text adlabel = advidoTrans.GetChild(1).GetChild(0).GetComponent<Text>();
			}
			else
            {
				var moneyTrans = obj.transform.GetChild(1).GetChild(1);
				var advidoTrans = obj.transform.GetChild(1).GetChild(2);
				moneyTrans.gameObject.SetActive(true);
				advidoTrans.gameObject.SetActive(false);
			}
		}
	}
	void ChangeScrollIndecater()
	{
		for (int i = 0; i < ScrollIndecator.transform.childCount; i++)
		{
			if (i == currentIndex)
			{
				ScrollIndecatorImage[i].sprite = CurrentScrollIndecator;
			}
			else
			{
				ScrollIndecatorImage[i].sprite = OtherScrollIndecator;
			}
		}
	}
	public void SelectThisCharacter()
	{
		PlayerSaveManager.SetInt("currentSelectedCharacter", currentIndex);
		SetDataForCurrentCharacter();
	}
	public void BuyWithCoinButtonClick()
	{
		// A character costs 1500 coins: with 2000 the balance becomes 500, and the character is
		// unlocked and selected at once.
		if (PlayerSaveManager.GetInt("Coins") >= 1500)
		{
			PlayerSaveManager.SetInt("IsCharacterOpen" + currentIndex, 1);
			PlayerSaveManager.SetInt("Coins", PlayerSaveManager.GetInt("Coins") - 1500);
			SelectThisCharacter();
			CkLogicMgr.getInst.umengReportUnlockCharacter(currentIndex, false);
		}
		else
		{
			HintController.Instance.ShowHint("当前水晶不足");
		}

	}
	public void ShowAds()
	{
		AdsMob._Admob.ShowRewarded("GetReward");
	}
	public void RewardAffterAds()
	{
		string keyname = "totalwatchvideoforcharater" + currentIndex;
		PlayerSaveManager.SetInt(keyname, PlayerSaveManager.GetInt(keyname) + 1);
		// The count is kept per character and unlocks on exactly the fifth completed reward, going
		// from 4 to 5.
		if (PlayerSaveManager.GetInt(keyname) == 5)
		{
			PlayerSaveManager.SetInt("IsCharacterOpen" + currentIndex, 1);
			SelectThisCharacter();
		}
		SetDataForCurrentCharacter();
	}
	public void ShopPanelCloseButtonCLick()
	{
		UIManager._instance.ShopPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
		UIManager._instance.HomePanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
		// Same delayed swap as the other panels: input moves now and the active panels swap 0.5
		// seconds later.
		Invoke("ShopPanelCloseButtonCLick1", 0.5f);
	}
	void ShopPanelCloseButtonCLick1()
	{
		UIManager._instance.ShopPanel.SetActive(false);
		UIManager._instance.HomePanel.SetActive(true);
	}
}
