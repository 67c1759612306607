/*
 * Toggles music, sound and vibration flags stored through PlayerSaveManager, where 0 means on and
 * 1 means off, and keeps each button's sprite in step with its flag. Awake paints the sprites from
 * the saved values, and each click handler flips one flag. The close button returns input, and
 * then visibility, to the home panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingPanel : MonoBehaviour
{
	[SerializeField] Image MusicOnOff, SoundOnOff, VibrationOnOff;
	[SerializeField] Sprite Soundon, soundOff;
	[SerializeField] Sprite MusicOn, MusicOff;
	[SerializeField] Sprite VibrationOn, VibrationOff;

	#region
	private CanvasGroup _canvasGroup;
	[SerializeField] DOTweenAnimation backBtnDo;
	#endregion
	private void Awake()
	{
		_canvasGroup = GetComponent<CanvasGroup>();
		// Any saved value other than 0 shows the off sprite.
		SoundOnOff.sprite = PlayerSaveManager.GetInt("Sound") == 0 ? Soundon : soundOff;
		MusicOnOff.sprite = PlayerSaveManager.GetInt("Music") == 0 ? MusicOn : MusicOff;
		VibrationOnOff.sprite = PlayerSaveManager.GetInt("Vibration") == 0 ? VibrationOn : VibrationOff;
	}
    private void Update()
    {
		if (ShopPurchasePanel.Instance != null && ShopPurchasePanel.Instance.isDisplaying)
			return;

		if (Input.GetKeyDown(KeyCode.Escape) && _canvasGroup.blocksRaycasts == true)
			backBtnDo.DOPlay();
    }

    public void MusicOnOffButtonClick()
	{
		// A value of 0 (on) flips to 1 (off), and any non-zero value flips back to 0.
		if (PlayerSaveManager.GetInt("Music") == 0)
		{
			MusicOnOff.sprite = MusicOff;
			PlayerSaveManager.SetInt("Music", 1);
		}
		else
		{
			MusicOnOff.sprite = MusicOn;
			PlayerSaveManager.SetInt("Music", 0);
		}
	}
	public void SoundonoffButtonclick()
	{
		if (PlayerSaveManager.GetInt("Sound") == 0)
		{
			SoundOnOff.sprite = soundOff;
			PlayerSaveManager.SetInt("Sound", 1);
		}
		else
		{
			SoundOnOff.sprite = Soundon;
			PlayerSaveManager.SetInt("Sound", 0);
		}
	}
	public void VibrationonoffButtonclick()
	{
		if (PlayerSaveManager.GetInt("Vibration") == 0)
		{
			VibrationOnOff.sprite = VibrationOff;
			PlayerSaveManager.SetInt("Vibration", 1);
		}
		else
		{
			VibrationOnOff.sprite = VibrationOn;
			PlayerSaveManager.SetInt("Vibration", 0);
		}
	}
	public void SettingCloseButtonCLick()
	{
		UIManager._instance.SettingPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
		UIManager._instance.HomePanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
		// As in the other panels, input moves at once and the active panels swap 0.5 seconds
		// later.
		Invoke("SettingCloseButtonCLick1", 0.5f);
	}
	void SettingCloseButtonCLick1()
	{
		UIManager._instance.SettingPanel.SetActive(false);
		UIManager._instance.HomePanel.SetActive(true);
	}
}
