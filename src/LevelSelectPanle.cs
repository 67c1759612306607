/*
 * Shows the level list for the mode chosen in LevelModeSelect. On enable, only the child whose
 * index equals the saved "CurrentOpenLevelMode" stays active. Escape or the back button return
 * input, and then visibility, to the mode picker.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectPanle : MonoBehaviour
{
	public static LevelSelectPanle _instance;
	[SerializeField] GameObject ParentofTheLevelModeObject;
	public List<GameObject> LevelMode;
	public GameObject BG;

	#region
	private CanvasGroup _canvasGroup;
	[SerializeField] DOTweenAnimation backBtnDo;
	#endregion

	private void Awake()
	{
		_instance = this;
		_canvasGroup = GetComponent<CanvasGroup>();
		// Child order defines the index that is compared against the saved mode.
		for (int i = 0; i < ParentofTheLevelModeObject.transform.childCount; i++)
		{
			LevelMode.Add(ParentofTheLevelModeObject.transform.GetChild(i).gameObject);
		}
	}
	private void OnEnable()
	{
		for (int i = 0; i < LevelMode.Count; i++)
		{
			// If the saved index is outside the range, every child ends up inactive.
			if (PlayerSaveManager.GetInt("CurrentOpenLevelMode") == i)
			{
				LevelMode[i].SetActive(true);
			}
			else
			{
				LevelMode[i].SetActive(false);
			}
		}
	}

    private void Update()
    {
		if (ShopPurchasePanel.Instance != null && ShopPurchasePanel.Instance.isDisplaying)
			return;

		if (Input.GetKeyDown(KeyCode.Escape) && _canvasGroup.blocksRaycasts == true)
			backBtnDo.DOPlay();
    }

    public void BackButtonClick()
	{
		UIManager._instance.LevelSelectPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
		UIManager._instance.LevelModeSelectPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
		// The swap of active panels lags the input swap by 0.5 seconds.
		Invoke("BackButtonClick1", 0.5f);
	}
	void BackButtonClick1()
	{
		UIManager._instance.LevelSelectPanel.SetActive(false);
		UIManager._instance.LevelModeSelectPanel.SetActive(true);
	}
}
