using UnityEngine;

/// <summary>
/// The game's ad calls, through CallNative. A reward placement names what the watched video grants.
/// </summary>
public class AdsMob : MonoBehaviour
{
    public static AdsMob _Admob;

    private void Awake()
    {
        _Admob = this;
    }

    /// <summary>
    /// "Continue" revives the run, "GetReward" counts a watched video on the shown character.
    /// </summary>
    public void ShowRewarded(string placement)
    {
        if (!CallNative.getInst.isRewardVideoReady())
        {
            HintController.Instance.ShowHint("当前广告未就绪，请稍后再试");
            return;
        }
        if (placement == "Continue")
            NativeCallReceiver.RewardADPlayedAction = GameOverPanel._instace.Continue;
        else if (placement == "GetReward")
            NativeCallReceiver.RewardADPlayedAction = ShopPanel._instance.RewardAffterAds;
        CallNative.getInst.showRewardVideo(placement);
    }

    public void ShowInterstial()
    {
        CallNative.getInst.showInterAd("interstitialAd");
    }
}
